using System;
using System.IO;
using SolvoTix;
using UnityEngine;
using Xunit;

namespace CraftingDead.Tests.SolvoTix
{
    /// <summary>
    /// Field initializers (quality 2, shadows on) are what a fresh instance or an empty file gives.
    /// The static applied records the quality ApplyAll last saw.
    /// </summary>
    [Serializable]
    public class TestGraphics : CSettingsWrapper<TestGraphics>
    {
        public int quality = 2;
        public bool shadows = true;
        public static int applied;
        public override void ApplyAll() { applied = quality; }
    }

    /// <summary>
    /// These values differ from TestGraphics's initializers, so LoadDefaults can be told apart from
    /// a fresh instance.
    /// </summary>
    public class TestGraphicsDefaults : CSettingsDataBase
    {
        public int quality = 0;
        public bool shadows = false;
    }

    public class SettingsTests : EngineTest
    {
        [Fact]
        public void SettingsApplyDiscardAndKeepOnDisk()
        {
            var settings = new CSettings<TestGraphics>();
            settings.Init();
            string file = Path.Combine(Application.persistentDataPath, "Graphics.json");
            Assert.True(File.Exists(file));
            Assert.Equal(2, TestGraphics.applied);

            settings.CurrentChanges.quality = 5;
            settings.DiscardChanges();
            Assert.Equal(2, settings.CurrentChanges.quality);

            TestGraphics seen = null;
            settings.OnApply += s => seen = s;
            settings.CurrentChanges.quality = 4;
            settings.ApplyChanges();
            Assert.Equal(4, seen.quality);
            Assert.Equal(4, TestGraphics.applied);

            // A second instance reads the file written by ApplyChanges, so it sees 4 rather than
            // the initializer 2.
            var reloaded = new CSettings<TestGraphics>();
            reloaded.Init();
            Assert.Equal(4, reloaded.SettingsData.quality);

            reloaded.LoadDefaults(ScriptableObject.CreateInstance<TestGraphicsDefaults>());
            Assert.Equal(0, reloaded.SettingsData.quality);
            Assert.False(reloaded.CurrentChanges.shadows);
        }

        [Fact]
        public void AnEmptyFileGivesTheDefaults()
        {
            // An empty file falls back to the field initializers (2), not to TestGraphicsDefaults.
            File.WriteAllText(Path.Combine(Application.persistentDataPath, "Graphics.json"), "");
            var settings = new CSettings<TestGraphics>();
            settings.Init();
            Assert.Equal(2, settings.SettingsData.quality);
            Assert.Equal(2, settings.CurrentChanges.quality);
        }
    }
}
