using System.IO;
using SolvoTix;
using UnityEngine;
using Xunit;

namespace CraftingDead.Tests.SolvoTix
{
    public class TestInput : CInputBase<CInputData, CInputDataSerializer>
    {
        public const int Jump = 0, Move = 1, LookX = 2;
        public override float GetMaxSensitivity() { return 10f; }
        public override float GetMinSensitivity() { return 0.1f; }

        protected override void SetupDefaults(EInputType pType)
        {
            if (pType == EInputType.Buttons) AddButton(Jump, KeyCode.Space);
            if (pType == EInputType.Axis) AddAxis(Move, KeyCode.S, KeyCode.W);
            if (pType == EInputType.UnityAxis) AddUnityAxis(LookX, "Mouse X");
        }
    }

    public class InputTests : EngineTest
    {
        private static string InputFile { get { return Path.Combine(Application.persistentDataPath, "Input.json", "Input.json"); } }

        [Fact]
        public void KeysAreRemappedSavedLoadedBackAndDiscarded()
        {
            var input = new TestInput();
            input.Init();
            // Init writes the defaults file when none exists.
            Assert.True(File.Exists(InputFile));
            InputDevice.HoldKey(KeyCode.Space);
            InputDevice.HoldKey(KeyCode.W);
            InputDevice.SetAxis("Mouse X", 0.5f);
            Host.Frame();
            Assert.True(input.GetKeyDown(TestInput.Jump));
            Assert.Equal(1f, input.GetAxisRaw(TestInput.Move));
            Assert.Equal(0.5f, input.GetAxisRaw(TestInput.LookX));

            input.ChangeButtonKey(TestInput.Jump, KeyCode.W);
            // A null side is left as it was, so the negative key stays S.
            input.ChangeAxis(TestInput.Move, KeyCode.UpArrow, null);
            // Above the maximum of 10, so the value read back is 10.
            input.SetMouseSensitivity(25f);
            input.SetMouseInvert(true);
            // Only saved changes reach the file that the next instance loads.
            input.SaveChanges();

            var loaded = new TestInput();
            loaded.Init();
            Assert.Equal(KeyCode.UpArrow, loaded.GetKeyCode(TestInput.Move, true));
            Assert.Equal(KeyCode.S, loaded.GetKeyCode(TestInput.Move, false));
            Assert.Equal(10f, loaded.MouseSensitivity);
            Assert.True(loaded.MouseInvert);
            InputDevice.HoldKey(KeyCode.W);
            Host.Frame();
            Assert.True(loaded.GetKey(TestInput.Jump));
            // W is now the Jump key and no longer moves: the positive Move key is UpArrow.
            Assert.Equal(0f, loaded.GetAxisRaw(TestInput.Move));

            loaded.ChangeButtonKey(TestInput.Jump, KeyCode.E);
            loaded.ChangeAxis(TestInput.Move, null, KeyCode.W);
            // Unsaved remaps fall back to the last saved ones, W for Jump and S for negative Move.
            loaded.DiscardSettings();
            Assert.Equal(KeyCode.W, loaded.GetKeyCode(TestInput.Jump));
            Assert.Equal(KeyCode.S, loaded.GetKeyCode(TestInput.Move, false));

            loaded.LockCursor = true;
            Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
            Assert.False(Cursor.visible);
        }

        /// <summary>
        /// An empty file and a cut-off JSON file must both give the defaults, and discarding must
        /// return to those defaults.
        /// </summary>
        [Theory]
        [InlineData("")]
        [InlineData("{\"Buttons\":[")]
        public void AnUnreadableFileGivesDefaultsThatChangesAreDiscardedTo(string content)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(InputFile));
            File.WriteAllText(InputFile, content);
            var input = new TestInput();
            input.Init();
            Assert.Equal(KeyCode.Space, input.GetKeyCode(TestInput.Jump));
            input.ChangeButtonKey(TestInput.Jump, KeyCode.E);
            input.DiscardSettings();
            Assert.Equal(KeyCode.Space, input.GetKeyCode(TestInput.Jump));
        }
    }
}
