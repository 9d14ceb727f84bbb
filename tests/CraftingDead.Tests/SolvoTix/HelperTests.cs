using System;
using System.Collections.Generic;
using System.IO;
using SolvoTix;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

namespace CraftingDead.Tests.SolvoTix
{
    public class HelperTests : EngineTest
    {
        [Fact]
        public void ComponentHelpersFindAddAndWantEnabledComponents()
        {
            var thing = new GameObject("Thing");
            Light light = thing.GetOrAddComponent<Light>();
            // Called on a Transform, it must return the Light already on the same GameObject
            // rather than add another.
            Assert.Same(light, thing.transform.GetOrAddComponent<Light>());
            Button button = thing.AddComponent<Button>();
            Assert.True(CExtensionOther.TryGetObjectComponent(thing, out Button found));
            Assert.Same(button, found);
            button.enabled = false;
            // A disabled component is not found, and the out value is set to null.
            Assert.False(CExtensionOther.TryGetObjectComponent(thing, out found));
            Assert.Null(found);
            Assert.False(CExtensionOther.TryGetObjectComponent(null, out found));
            // Both bounds are inclusive: 5 is within 1..5, 0 is not.
            Assert.True(5.IsWithin(1, 5));
            Assert.False(0.IsWithin(1, 5));
        }

        [Fact]
        public void AssertLogsMissingReferencesAndTakesDestroyedObjectsForNull()
        {
            var errors = new List<string>();
            Application.LogCallback log = (condition, stack, type) => { if (type == LogType.Error) errors.Add(condition); };
            Application.logMessageReceived += log;
            try
            {
                var thing = new GameObject("Thing");
                CAssert.IsAssigned(thing);
                Assert.Empty(errors);
                CAssert.IsAssigned((Object)null);
                // A null single reference and a null array log one error each.
                CAssert.IsAssigned((Object[])null);
                Assert.Equal(2, errors.Count);

                Assert.False(CAssert.IsNull(thing));
                Object.Destroy(thing);
                Host.Frame();
                // A destroyed object counts as null once the frame has ended, though the C#
                // reference is still held.
                Assert.True(CAssert.IsNull(thing));
                Assert.True(CAssert.IsNull(null));
            }
            finally { Application.logMessageReceived -= log; }
        }

        [Fact]
        public void RootCheckAnswersWhatTheDevicesJavaSideFinds()
        {
            string path = Environment.GetEnvironmentVariable("PATH");
            try
            {
                // With PATH holding only the data folder, the "su" file written there is the only
                // one that can be found, and PATH is restored afterwards.
                Environment.SetEnvironmentVariable("PATH", dataFolder);
                Assert.False(CHacker.IsDeviceHacked());
                File.WriteAllText(Path.Combine(dataFolder, "su"), "");
                Assert.True(CHacker.IsDeviceHacked());
                Assert.True(CAndroidRoot.CheckRootMethod2());
            }
            finally { Environment.SetEnvironmentVariable("PATH", path); }
            Assert.False(CJBDetect.hasJailbreak);
        }
    }
}
