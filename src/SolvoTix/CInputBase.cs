/*
 * Maps integer input ids to keys, key pairs and Unity axis names, stores them as JSON, and answers
 * per-frame input queries. Subclasses register defaults with AddButton, AddAxis and AddUnityAxis
 * from SetupDefaults(EInputType). Init loads the file, falls back to those defaults, and takes a
 * snapshot. Edits change inputData; SaveChanges writes the file and moves the snapshot, while
 * DiscardSettings returns to the last snapshot.
 */
namespace SolvoTix
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using UnityEngine;

    /// <summary>
    /// A flat mirror of CInputData with each dictionary turned into an array of Key/Value structs,
    /// because JsonUtility does not serialize Dictionary. Derived serializers can add fields, which
    /// LoadAditionalData and GetCurrentHelper carry.
    /// </summary>
    [Serializable]
    public class CInputDataSerializer
    {
        public bool MouseInvert;
        public float MouseSensitivity;
        public SButtonSerializer[] Buttons;
        public SAxisSerializer[] Axis;
        public SUnityAxisSerializer[] UnityAxis;

        [Serializable]
        public struct SAxisSerializer
        {
            public int Key;
            public CInputAxis Value;
        }

        [Serializable]
        public struct SButtonSerializer
        {
            public int Key;
            public KeyCode Value;
        }

        [Serializable]
        public struct SUnityAxisSerializer
        {
            public int Key;
            public string Value;
        }
    }

    public abstract class CInputBase<TInputData, TSerializer> where TInputData : CInputData, new() where TSerializer : CInputDataSerializer, new()
    {
        private const string settingsFileName = "Input.json";
        /// <summary>
        /// Holds the live bindings that every query and edit works on. LoadData and SetupDefaults
        /// replace it wholesale, and DiscardSettings swaps in the snapshot object.
        /// </summary>
        protected TInputData inputData = Activator.CreateInstance<TInputData>();
        /// <summary>
        /// Snapshot taken by SaveDefaults through CInputData.Clone, so in-place edits to
        /// inputData's axis objects do not reach it.
        /// </summary>
        private TInputData defaultSettings;

        /// <summary>
        /// Registers an axis only if its id is unused; a repeated id logs an error and keeps the
        /// first binding.
        /// </summary>
        protected void AddAxis(int pAxisId, KeyCode pNegativeKey = KeyCode.None, KeyCode pPositiveKey = KeyCode.None)
        {
            if (!this.inputData.Axis.ContainsKey(pAxisId))
            {
                this.inputData.Axis.Add(pAxisId, new CInputAxis { Positive = pPositiveKey, Negative = pNegativeKey });
            }
            else
            {
                UnityEngine.Debug.LogError($"Pokoušíš se znovu vložit axis s id {pAxisId} do input manageru");
            }
        }

        protected void AddButton(int pid, KeyCode pKeyCode = KeyCode.None)
        {
            if (!this.inputData.Buttons.ContainsKey(pid))
            {
                this.inputData.Buttons.Add(pid, pKeyCode);
            }
            else
            {
                UnityEngine.Debug.LogError($"Pokoušíš se znovu vložit button s id {pid} do input manageru");
            }
        }

        /// <summary>
        /// Binds an id to a named Unity Input Manager axis, which GetAxisRaw uses when no key-pair
        /// axis has that id.
        /// </summary>
        protected void AddUnityAxis(int pAxisId, string pUnityAxis)
        {
            if (!this.inputData.UnityAxis.ContainsKey(pAxisId))
            {
                this.inputData.UnityAxis.Add(pAxisId, pUnityAxis);
            }
            else
            {
                UnityEngine.Debug.LogError($"Pokoušíš se znovu vložit axis s id {pAxisId} do input manageru");
            }
        }

        /// <summary>
        /// A null key leaves that side unchanged. Each new key is first removed from every button
        /// and axis by FlushKey, so one key never drives two bindings. Example: setting both sides
        /// to the same key clears Positive while the Negative key is flushed, leaving Positive None
        /// and Negative set to the key.
        /// </summary>
        public void ChangeAxis(int pId, KeyCode? pPositiveKeyCode, KeyCode? pNegativeKeyCode)
        {
            CInputAxis item;
            if (!this.inputData.Axis.TryGetValue(pId, out item))
            {
                UnityEngine.Debug.LogWarning($"Axis s id {pId} neexistuje");
            }
            else
            {
                if (pPositiveKeyCode != null)
                {
                    this.FlushKey(pPositiveKeyCode.Value);
                    item.Positive = pPositiveKeyCode.Value;
                }
                if (pNegativeKeyCode != null)
                {
                    this.FlushKey(pNegativeKeyCode.Value);
                    item.Negative = pNegativeKeyCode.Value;
                }
            }
        }

        /// <summary>
        /// Rebinds an existing button after freeing the key elsewhere. An unknown id changes
        /// nothing and only logs an error through HaveBinding.
        /// </summary>
        public void ChangeButtonKey(int pButton, KeyCode pKeyCode)
        {
            if (this.inputData.Buttons.ContainsKey(pButton))
            {
                this.FlushKey(pKeyCode);
                this.inputData.Buttons[pButton] = pKeyCode;
            }
            else
            {
                this.HaveBinding(pButton);
            }
        }

        /// <summary>
        /// Sets every button, and every side of an axis, that is bound to pKey to KeyCode.None.
        /// Button ids are copied to a list first so the dictionary is not enumerated while its
        /// values are assigned. Axis sides are changed inside their CInputAxis objects, which
        /// leaves that dictionary untouched.
        /// </summary>
        private void FlushKey(KeyCode pKey)
        {
            foreach (int key in new List<int>(this.inputData.Buttons.Keys))
            {
                if (this.inputData.Buttons[key] == pKey)
                {
                    this.inputData.Buttons[key] = KeyCode.None;
                }
            }
            foreach (KeyValuePair<int, CInputAxis> pair in this.inputData.Axis)
            {
                if (pair.Value.Negative == pKey)
                {
                    pair.Value.Negative = KeyCode.None;
                }
                if (pair.Value.Positive == pKey)
                {
                    pair.Value.Positive = KeyCode.None;
                }
            }
        }

        /// <summary>
        /// Key-pair axes take priority over Unity axes with the same id. Negative is tested last,
        /// so holding both keys gives -1, not 0. An id found in neither dictionary logs an error
        /// and returns 0.
        /// </summary>
        public float GetAxisRaw(int pAxis)
        {
            CInputAxis axis;
            if (this.inputData.Axis.TryGetValue(pAxis, out axis))
            {
                float value = 0f;
                if (Input.GetKey(this.inputData.Axis[pAxis].Positive))
                {
                    value = 1f;
                }
                if (Input.GetKey(this.inputData.Axis[pAxis].Negative))
                {
                    value = -1f;
                }
                return value;
            }
            string axisName;
            if (this.inputData.UnityAxis.TryGetValue(pAxis, out axisName))
            {
                return Input.GetAxisRaw(axisName);
            }
            UnityEngine.Debug.LogError($"Axis s id {pAxis} není definována v Input Manageru");
            return 0f;
        }

        /// <summary>
        /// TryGetValue leaves code at its default, KeyCode.None, so an unknown id also returns
        /// None, without the error HaveBinding would log.
        /// </summary>
        public KeyCode GetKeyCode(int pKeyId)
        {
            KeyCode code;
            if (this.inputData.Buttons.TryGetValue(pKeyId, out code))
            {
                return code;
            }
            return code;
        }

        /// <summary>
        /// Returns one side of a key-pair axis; Unity axes and unknown ids give KeyCode.None.
        /// </summary>
        public KeyCode GetKeyCode(int pKeyId, bool pPositive)
        {
            CInputAxis axis;
            if (this.inputData.Axis.TryGetValue(pKeyId, out axis))
            {
                return !pPositive ? axis.Negative : axis.Positive;
            }
            return KeyCode.None;
        }

        /// <summary>
        /// Combines persistentDataPath with settingsFileName, creates that path as a directory if
        /// it is absent, and returns settingsFileName inside it, giving
        /// persistentDataPath/Input.json/Input.json.
        /// </summary>
        private string GetPathToConfigFile()
        {
            string path = null;
            path = Path.Combine(Application.persistentDataPath, settingsFileName);
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }
            return Path.Combine(path, settingsFileName);
        }

        /// <summary>
        /// Button queries go through HaveBinding, so an unregistered id logs an error and reads as
        /// false instead of testing KeyCode.None.
        /// </summary>
        public bool GetKey(int pKeyId)
        {
            KeyCode? keyCode = this.HaveBinding(pKeyId);
            return ((keyCode != null) && Input.GetKey(keyCode.Value));
        }

        /// <summary>
        /// True while the key is held, and also on the frames it is pressed or released.
        /// </summary>
        public bool GetKeyAny(int pKeyId)
        {
            KeyCode? keyCode = this.HaveBinding(pKeyId);
            if ((keyCode != null) && (Input.GetKey(keyCode.Value) || (Input.GetKeyDown(keyCode.Value) || Input.GetKeyUp(keyCode.Value))))
            {
                return true;
            }
            return false;
        }

        public bool GetKeyDown(int pKeyId)
        {
            KeyCode? keyCode = this.HaveBinding(pKeyId);
            return ((keyCode != null) && Input.GetKeyDown(keyCode.Value));
        }

        public bool GetKeyUp(int pKeyId)
        {
            KeyCode? keyCode = this.HaveBinding(pKeyId);
            return ((keyCode != null) && Input.GetKeyUp(keyCode.Value));
        }

        public abstract float GetMaxSensitivity();
        public abstract float GetMinSensitivity();
        /// <summary>
        /// Looks up a button's key; an id that was never registered returns null and logs an error.
        /// </summary>
        private KeyCode? HaveBinding(int pButton)
        {
            KeyCode code;
            if (this.inputData.Buttons.TryGetValue(pButton, out code))
            {
                return code;
            }
            UnityEngine.Debug.LogError($"Key s id {pButton} není definován!");
            return null;
        }

        /// <summary>
        /// Needs to run before the bindings are used, because the field initializer leaves
        /// inputData with empty dictionaries.
        /// </summary>
        public void Init()
        {
            this.LoadData();
        }

        /// <summary>
        /// A readable file rebuilds all three dictionaries from its arrays and then calls
        /// LoadAditionalData. JSON that cannot be parsed, or a missing file, falls back to
        /// SetupDefaults, which also writes the file. In every branch SaveDefaults takes the
        /// snapshot that DiscardSettings returns to.
        /// </summary>
        private void LoadData()
        {
            string pathToConfigFile = this.GetPathToConfigFile();
            if (File.Exists(pathToConfigFile))
            {
                string json = File.ReadAllText(pathToConfigFile);
                TSerializer serializer = null;
                try
                {
                    serializer = JsonUtility.FromJson<TSerializer>(json);
                }
                catch (ArgumentException)
                {
                    // Malformed JSON is handled as an unreadable file below.
                }
                if (serializer == null)
                {
                    UnityEngine.Debug.LogError("Nepodařilo se načíst config");
                    this.SetupDefaults();
                    this.SaveDefaults();
                    return;
                }
                // The dictionaries are rebuilt, not merged, so bindings absent from the file are
                // dropped. A Key repeated in the file makes Add throw.
                this.inputData.Buttons = new Dictionary<int, KeyCode>(new IntDictionaryComparer());
                for (int i = 0; i < serializer.Buttons.Length; i++)
                {
                    this.inputData.Buttons.Add(serializer.Buttons[i].Key, serializer.Buttons[i].Value);
                }
                this.inputData.Axis = new Dictionary<int, CInputAxis>(new IntDictionaryComparer());
                for (int j = 0; j < serializer.Axis.Length; j++)
                {
                    this.inputData.Axis.Add(serializer.Axis[j].Key, serializer.Axis[j].Value);
                }
                this.inputData.UnityAxis = new Dictionary<int, string>(new IntDictionaryComparer());
                for (int k = 0; k < serializer.UnityAxis.Length; k++)
                {
                    this.inputData.UnityAxis.Add(serializer.UnityAxis[k].Key, serializer.UnityAxis[k].Value);
                }
                this.LoadAditionalData(serializer);
            }
            else
            {
                UnityEngine.Debug.LogError("Nepodařilo se najít soubor s configem");
                this.SetupDefaults();
            }
            this.SaveDefaults();
        }

        /// <summary>
        /// Override this to read extra fields of a derived serializer, and call the base to keep
        /// sensitivity and inversion.
        /// </summary>
        protected virtual void LoadAditionalData(TSerializer pHelper)
        {
            this.inputData.MouseSensitivity = pHelper.MouseSensitivity;
            this.inputData.MouseInvert = pHelper.MouseInvert;
        }

        /// <summary>
        /// Writes the current bindings to disk and makes them the new baseline for DiscardSettings.
        /// </summary>
        public void SaveChanges()
        {
            this.SaveData();
            this.SaveDefaults();
        }

        private void SaveData()
        {
            string pathToConfigFile = this.GetPathToConfigFile();
            TSerializer currentHelper = this.GetCurrentHelper();
            string contents = JsonUtility.ToJson(currentHelper);
            File.WriteAllText(pathToConfigFile, contents);
        }

        private void SaveDefaults()
        {
            this.defaultSettings = (TInputData)this.inputData.Clone();
        }

        /// <summary>
        /// Fills each array in dictionary enumeration order; axis entries are the same CInputAxis
        /// objects, not copies. Override this to fill extra serializer fields.
        /// </summary>
        protected virtual TSerializer GetCurrentHelper()
        {
            TSerializer helper = Activator.CreateInstance<TSerializer>();
            helper.Buttons = new CInputDataSerializer.SButtonSerializer[this.inputData.Buttons.Count];
            helper.Axis = new CInputDataSerializer.SAxisSerializer[this.inputData.Axis.Count];
            helper.UnityAxis = new CInputDataSerializer.SUnityAxisSerializer[this.inputData.UnityAxis.Count];
            int index = 0;
            foreach (KeyValuePair<int, KeyCode> buttonPair in this.inputData.Buttons)
            {
                helper.Buttons[index] = new CInputDataSerializer.SButtonSerializer { Key = buttonPair.Key, Value = buttonPair.Value };
                index++;
            }
            index = 0;
            foreach (KeyValuePair<int, CInputAxis> axisPair in this.inputData.Axis)
            {
                helper.Axis[index] = new CInputDataSerializer.SAxisSerializer { Key = axisPair.Key, Value = axisPair.Value };
                index++;
            }
            index = 0;
            foreach (KeyValuePair<int, string> unityAxisPair in this.inputData.UnityAxis)
            {
                helper.UnityAxis[index] = new CInputDataSerializer.SUnityAxisSerializer { Key = unityAxisPair.Key, Value = unityAxisPair.Value };
                index++;
            }
            helper.MouseSensitivity = this.inputData.MouseSensitivity;
            helper.MouseInvert = this.inputData.MouseInvert;
            return helper;
        }

        /// <summary>
        /// Adopts the snapshot object itself and then takes a new snapshot. Without the second
        /// step, inputData and defaultSettings would share one object and later edits would change
        /// the baseline.
        /// </summary>
        public void DiscardSettings()
        {
            this.inputData = this.defaultSettings;
            this.SaveDefaults();
        }

        public void SetMouseInvert(bool pState)
        {
            this.inputData.MouseInvert = pState;
        }

        /// <summary>
        /// Example: with GetMinSensitivity 1 and GetMaxSensitivity 5, a value of 7 is stored as 5.
        /// </summary>
        public void SetMouseSensitivity(float pValue)
        {
            this.inputData.MouseSensitivity = Mathf.Clamp(pValue, this.GetMinSensitivity(), this.GetMaxSensitivity());
        }

        /// <summary>
        /// Called once for each EInputType value; the override registers that group of default
        /// bindings through the Add methods.
        /// </summary>
        protected abstract void SetupDefaults(EInputType pType);
        /// <summary>
        /// Replaces inputData with an empty instance, fills it group by group, and writes it to
        /// disk. The loop casts indices 0 to 2, which match EInputType because its members have no
        /// assigned values. No snapshot is taken here; LoadData takes it afterwards.
        /// </summary>
        public void SetupDefaults()
        {
            this.inputData = Activator.CreateInstance<TInputData>();
            for (int i = 0; i < Enum.GetNames(typeof(EInputType)).Length; i++)
            {
                this.SetupDefaults((EInputType)i);
            }
            this.SaveData();
        }

        /// <summary>
        /// Setting true hides and locks the cursor, and false shows and frees it; lockState is
        /// assigned only when it changes. Reading reports Cursor.lockState, which other code can
        /// also change.
        /// </summary>
        public bool LockCursor
        {
            get
            {
                return (Cursor.lockState == CursorLockMode.Locked);
            }
            set
            {
                Cursor.visible = !value;
                if (Cursor.lockState != (value ? CursorLockMode.Locked : CursorLockMode.None))
                {
                    Cursor.lockState = value ? CursorLockMode.Locked : CursorLockMode.None;
                }
            }
        }

        public bool MouseInvert
        {
            get
            {
                return this.inputData.MouseInvert;
            }
        }

        public float MouseSensitivity
        {
            get
            {
                return this.inputData.MouseSensitivity;
            }
        }

        protected enum EInputType
        {
            Buttons,
            Axis,
            UnityAxis
        }
    }
}
