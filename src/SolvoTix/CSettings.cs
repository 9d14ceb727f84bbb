/*
 * Keeps one TData of settings that is loaded from and saved to a JSON file, plus a second TData,
 * CurrentChanges, that collects edits before they take effect. Init loads the file or writes
 * defaults, calls ApplyAll, and then copies the stored settings into CurrentChanges. ApplyChanges
 * merges the edits, raises OnApply, saves, and refreshes the copy, while DiscardChanges only
 * refreshes it. Init must run first, because CurrentChanges is created only in TryLoadFromFile.
 */
using UnityEngine;
using System.IO;

namespace SolvoTix
{
    public class CSettings<TData> where TData : CSettingsWrapper<TData>, new()
    {
        private readonly string configFileName = "Graphics.json";

        private TData settingsData = new TData();

        public TData CurrentChanges { get; private set; }
        public TData SettingsData { get { return settingsData; } }

        public event System.Action<TData> OnApply;

        public void Init()
        {
            TryLoadFromFile();
            ResetCurrentChanges();
        }

        public void ApplyChanges()
        {
            // The merged settings reach OnApply listeners before the file is written.
            settingsData.Apply(CurrentChanges);
            if (OnApply != null)
                OnApply(settingsData);

            SaveToFile();
            ResetCurrentChanges();
        }

        public void DiscardChanges()
        {
            ResetCurrentChanges();
        }

        public void LoadDefaults(CSettingsDataBase pDataSet)
        {
            settingsData.LoadDefaults(pDataSet);
            ResetCurrentChanges();
        }

        public void ResetCurrentChanges()
        {
            // Depends on CurrentChanges, which exists only after Init.
            CurrentChanges.Clone(settingsData);
        }

        private string GetPathToConfigFile()
        {
            // The file lives under persistentDataPath, the folder the game may write on every
            // platform.
            return Path.Combine(Application.persistentDataPath, configFileName);
        }

        public void InitDefaults(CSettingsDataBase pDataSet)
        {
            settingsData.LoadDefaults(pDataSet);

            // The defaults are written to disk at once, so the file exists for the next load.
            SaveToFile();
        }

        public void InitDefaults()
        {
            settingsData.LoadAllDefaults();

            SaveToFile();
        }

        private void TryLoadFromFile()
        {
            string pathToConfig = GetPathToConfigFile();
            if (File.Exists(pathToConfig))
            {
                try
                {
                    string jsonStr = File.ReadAllText(pathToConfig);

                    // JsonUtility builds a fresh TData, so fields missing from the file keep
                    // whatever values TData's constructor gives them.
                    TData loadedData = JsonUtility.FromJson<TData>(jsonStr);
                    // An empty file gives null, handled as a parse failure.
                    if (loadedData != null)
                        settingsData = loadedData;
                    else
                        InitDefaults();
                }
                catch (System.Exception e)
                {
                    // A read or parse error falls back to defaults, overwrites the file, and then
                    // logs the exception.
                    InitDefaults();

                    CDebug.LogError(e);
                }
            }
            else
            {
                InitDefaults();
            }

            // Runs whether the settings came from the file or from defaults.
            settingsData.ApplyAll();
            CurrentChanges = new TData();
        }

        private void SaveToFile()
        {
            string pathToConfig = GetPathToConfigFile();

            string json = JsonUtility.ToJson(settingsData);

            // WriteAllText replaces the whole file on every save.
            File.WriteAllText(pathToConfig, json);
        }
    }
}
