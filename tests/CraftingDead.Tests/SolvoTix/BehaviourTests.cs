using System.Collections.Generic;
using System.IO;
using SolvoTix;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace CraftingDead.Tests.SolvoTix
{
    /// <summary>
    /// Init is counted so the test can show it runs once, even when Instance is read before this
    /// object's Awake.
    /// </summary>
    public class TestSingleton : CSingleton<TestSingleton>
    {
        public int inits;
        protected override void Init() { inits++; }
    }

    [CSingleton(true)]
    public class TestAutoSingleton : CSingleton<TestAutoSingleton> { }

    /// <summary>Reads the singleton in its own Awake, before the singleton's Awake may have run.</summary>
    public class SingletonReader : MonoBehaviour
    {
        public TestSingleton seen;
        private void Awake() { seen = TestSingleton.Instance; }
    }

    public class CheckedComponent : MonoBehaviour
    {
        public Transform assigned;
        public Transform missingPublic;
        [SerializeField] private Camera missingPrivate;
        /// <summary>
        /// One slot, left null: an array with a null element counts as unassigned.
        /// </summary>
        public Light[] lights = new Light[1];
        [JetBrains.Annotations.CanBeNull] public Transform optional;
        [HideInInspector] public Transform setByCode;
    }

    public class TestSwitchButton : CSwitchButtonBase
    {
        public int refreshed = -1;
        /// <summary>
        /// Records the index at each refresh so the test can read which option is current.
        /// </summary>
        protected override void RefreshComponent() { refreshed = currentComponentIndex; }
    }

    public class BehaviourTests : EngineTest
    {
        [Fact]
        public void TimerFiresAfterItsDelayAndRepeats()
        {
            var owner = Make<MonoBehaviour>();
            int once = 0, repeated = 0;
            owner.Timer(() => once++, 1f);
            // This one is expected to fire three times in all and then stop; 95 frames leave room
            // for all three.
            owner.Timer(() => repeated++, 0.5f, 3, 0.5f);
            // Twenty-five frames must pass 0.5 s but fall short of 1 s, and 35 frames must reach 1
            // s. All the counts here rest on the host's frame step.
            Host.Run(25);
            Assert.Equal(0, once);
            Assert.Equal(1, repeated);
            Host.Run(10);
            Assert.Equal(1, once);
            Host.Run(60);
            Assert.Equal(1, once);
            Assert.Equal(3, repeated);

            int endless = 0;
            // With no count, this timer repeats until StopTimer. More than one call within 10
            // frames shows it repeats, and no call after the stop shows it ended.
            var timer = owner.Timer(() => endless++, 0f, 0.1f);
            Host.Run(10);
            owner.StopTimer(timer);
            int stoppedAt = endless;
            Host.Run(10);
            Assert.True(stoppedAt > 1);
            Assert.Equal(stoppedAt, endless);
        }

        [Fact]
        public void CameraShakerMovesTheCameraAndReturnsIt()
        {
            CCameraShaker shaker;
            // Messages are held until the block ends, so the rest position is in place before the
            // shaker's Awake and Start run.
            using (Host.DeferMessages())
            {
                shaker = Make<CCameraShaker>("Camera");
                shaker.transform.localPosition = new Vector3(0, 1.6f, 0);
            }
            Host.Run(1);
            var start = shaker.transform.localPosition;
            shaker.Shake(0.5f, 20f, 0.3f);
            float moved = 0f;
            for (int i = 0; i < 10; i++)
            {
                Host.Frame();
                // The test keeps the largest offset over 10 frames, so one frame that happens to
                // land near the start cannot fail it.
                moved = Mathf.Max(moved, Vector3.Distance(start, shaker.transform.localPosition));
            }
            Assert.True(moved > 0.01f);
            Host.Run(120);
            // After 120 frames the shake must be over and the camera back within 0.001 of where it
            // began.
            Assert.True(Vector3.Distance(start, shaker.transform.localPosition) < 0.001f);
        }

        [Fact]
        public void CameraFireShakeStaysWithinItsMagnitude()
        {
            var shaker = Make<CCameraShaker>("Camera");
            // A fixed seed makes the sampled offsets the same on every run.
            Random.InitState(4);
            shaker.StartFire(2f, 0.3f, 1f);
            for (int i = 0; i < 60; i++)
            {
                Host.Frame();
                // The camera starts at the origin, so each axis must stay within the 0.3 passed to
                // StartFire.
                Assert.InRange(shaker.transform.localPosition.x, -0.3f, 0.3f);
                Assert.InRange(shaker.transform.localPosition.y, -0.3f, 0.3f);
            }
        }

        [Fact]
        public void SingletonIsFoundInOtherAwakesAndForgottenWhenDestroyed()
        {
            SingletonReader reader;
            TestSingleton singleton;
            // The reader is made first, so its Awake can run before the singleton's. Instance must
            // still return this object, and Init must run only once.
            using (Host.DeferMessages())
            {
                reader = Make<SingletonReader>();
                singleton = Make<TestSingleton>();
            }
            Assert.Same(singleton, reader.seen);
            Assert.Equal(1, singleton.inits);
            Assert.False(TestSingleton.IsNull);

            // Destroy only takes effect at the end of the frame, hence the Host.Frame before the
            // null checks.
            Object.Destroy(singleton.gameObject);
            Host.Frame();
            Assert.True(TestSingleton.IsNull);
            Assert.Null(TestSingleton.Instance);

            // With CSingleton(true), reading Instance creates one when none exists. Before that
            // read, IsNull is still true.
            Assert.True(TestAutoSingleton.IsNull);
            Assert.NotNull(TestAutoSingleton.Instance);
            Assert.False(TestAutoSingleton.IsNull);
        }

        [Fact]
        public void TranslationGivesTheTextOrTheKey()
        {
            // The folder is restored in finally so later tests read the usual resources.
            string folder = Resources.folder;
            try
            {
                Resources.folder = Path.Combine(dataFolder, "Resources");
                Directory.CreateDirectory(Path.Combine(Resources.folder, "Translations"));
                // A '#' line is a comment, every other line is key=value, and a literal
                // backslash-n in the file becomes a newline in the text.
                File.WriteAllText(Path.Combine(Resources.folder, "Translations", "English.txt"), "# texts\nMenu.Play=Play\nMenu.Two=Line one\\nline two\n");
                Assert.Equal("Play", CTranslation.Instance.GetText("Menu.Play"));
                Assert.Equal("Line one\nline two", CTranslation.Instance.GetText("Menu.Two"));
                // A key with no entry comes back as the key itself.
                Assert.Equal("Menu.Missing", CTranslation.Instance.GetText("Menu.Missing"));
            }
            finally { Resources.folder = folder; }
        }

        [Fact]
        public void AutoCheckReportsEachUnassignedReference()
        {
            var errors = new List<string>();
            Application.logMessageReceived += Log;
            try
            {
                var component = Make<CheckedComponent>();
                component.assigned = component.transform;
                CAssert.AutoCheck(component);
                // Only missingPublic, missingPrivate and the array holding a null element count.
                // The CanBeNull and HideInInspector fields are skipped, so the count is exactly 3.
                Assert.Equal(3, errors.Count);
                Assert.Contains(errors, e => e.Contains("missingPublic"));
                Assert.Contains(errors, e => e.Contains("missingPrivate"));
                Assert.Contains(errors, e => e.Contains("lights"));

                errors.Clear();
                CAssert.AutoCheck(component, EObjectsToCheck.SingleReferences, EPublicFieldsSettings.PublicOnly);
                // This keeps the text between the first '.' and the first ':'. A message such as
                // "CheckedComponent.missingPublic: ..." gives "missingPublic". With these options,
                // the array and the private field are no longer reported.
                Assert.Equal(new[] { "missingPublic" }, errors.ConvertAll(e => e.Substring(e.IndexOf('.') + 1, e.IndexOf(':') - e.IndexOf('.') - 1)).ToArray());
            }
            finally { Application.logMessageReceived -= Log; }

            void Log(string condition, string stackTrace, LogType type)
            {
                if (type == LogType.Error) errors.Add(condition);
            }
        }

        [Fact]
        public void SwitchButtonCyclesThroughItsOptions()
        {
            TestSwitchButton switcher;
            Button previous, next;
            Text label;
            // The private fields must be set before the switcher's own messages run, because that
            // is when it reads its buttons, label and keys.
            using (Host.DeferMessages())
            {
                switcher = Make<TestSwitchButton>();
                previous = Make<Button>("Previous");
                next = Make<Button>("Next");
                label = Make<Text>("Label");
                SetField(switcher, "previousButton", previous);
                SetField(switcher, "nextButton", next);
                SetField(switcher, "currentComponentText", label);
                SetField(switcher, "componentTextKeys", new[] { "Low", "Medium", "High" });
            }
            // The index starts at 0, so going back wraps to the last option, index 2, "High". Two
            // steps forward then go 2 → 0 → 1, "Medium".
            previous.onClick.Invoke();
            Assert.Equal(2, switcher.refreshed);
            Assert.Equal("High", label.text);
            next.onClick.Invoke();
            next.onClick.Invoke();
            Assert.Equal(1, switcher.refreshed);
            Assert.Equal("Medium", label.text);
        }

        private static void SetField(object target, string name, object value)
        {
            // GetField with NonPublic does not find private fields declared on a base class, so
            // the lookup goes one level up, to the type that declares these fields.
            target.GetType().BaseType.GetField(name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(target, value);
        }
    }
}
