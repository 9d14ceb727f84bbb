/*
 * Drives the game from its start as a player would. It loads worlds, types Do commands into menus,
 * and reads the menu id, the pause flag, the settings and the saves on disk. Host.Reset with the
 * same data folder stands for a restart: the saved files stay for the next Load. Waits use
 * Host.RunUntil with a frame limit, so a world that never loads fails the test instead of hanging
 * it.
 */
using System.IO;
using CraftingDead.Tests.Players;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace CraftingDead.Tests.Game
{
    /// <summary>Issue 7's jobs, typed as a user would.</summary>
    public class StartTests : GameTest
    {
        private EGameMenuId Menu { get { return game.menuManager.GetActualMenuId(); } }

        /// <summary>
        /// Starts a survival game on pWorld, loading it from disk when pLoad is set. It takes the
        /// new controller instance and runs up to 600 frames until the loading screen hides.
        /// </summary>
        private void Load(string pWorld, bool pLoad)
        {
            CraftingDead.Player.Game.Start(pWorld, pLoad, CCraftingDead.EGameMode.SurvivalMode);
            game = CGameController.Instance;
            Assert.True(Host.RunUntil(() => !game.loadingScreen.gameObject.activeSelf, 600), "the world did not load");
        }

        [Fact]
        public void NewWorldLoadsBehindTheLoadingScreenThenShowsTheHelpOverThePausedGame()
        {
            new CGameSettings().RenderDistance = 30f;
            CraftingDead.Player.Game.Start("Test", false, CCraftingDead.EGameMode.SurvivalMode);
            game = CGameController.Instance;
            Text loading = game.loadingScreen.GetComponentsInChildren<Text>(true)[0];
            // The loading text must appear within 300 frames while the loading screen is still up.
            Assert.True(Host.RunUntil(() => loading.text != "", 300));
            Assert.True(game.loadingScreen.gameObject.activeSelf);
            Assert.True(Host.RunUntil(() => !game.loadingScreen.gameObject.activeSelf, 600));
            Assert.Equal(EGameMenuId.InGame_Help, Menu);
            Assert.True(game.paused);
            Assert.Contains("How to play", Do("screen"));
            Do("click CMenuBaseCD.buton_CloseActualMenu");
            Assert.Equal(EGameMenuId.None, Menu);
            Assert.False(game.paused);
            Assert.Empty(Host.Exceptions);
        }

        [Fact]
        public void TheHelpShowsAtTheFirstStartOnly()
        {
            Start(); // the help shown and closed
            // The restart keeps the data folder, so the second world sees that the help was
            // already shown.
            Host.Reset(dataFolder);
            Load("Other", false);
            Assert.Equal(EGameMenuId.None, Menu);
            Assert.False(game.paused);
        }

        [Fact]
        public void APlayerSavedDeadLoadsRespawnedUnderTheHelpAndStandsAndWalksOnceItIsClosed()
        {
            CConfigDebug.Instance.noShowHelp = true; // the help first shows over the load
            Start();
            // The player dies from the damage and leaves through the death menu. The save finishes
            // before the next load.
            player.GetDamage(1000);
            Do("wait 1", "click CUIDeathMenu.ButtonBackToMainMenuAction");
            Assert.True(Host.RunUntil(() => !CraftingDead.Player.Game.Running, 600));

            Host.Reset(dataFolder);
            Load("Test", true); // and respawned
            Assert.True(game.playerManager.alive);
            Assert.Equal(EGameMenuId.InGame_Help, Menu);
            Do("click CMenuBaseCD.buton_CloseActualMenu", "wait 10");
            Vector3 start = game.playerTransform.position;
            Assert.True(game.playerTransform.GetComponent<CharacterController>().isGrounded);
            // The feet are 0.9 below the transform. Rounding that height to a whole number changes
            // it by less than 0.01, so the player stands on a block top.
            Assert.Equal(start.y - 0.9f, Mathf.Round(start.y - 0.9f), 2); // the feet on a block
            // Holds the forward axis at 1 for 10 frames, so the player's z must change.
            Do("axis Vertical 1 10");
            Assert.NotEqual(start.z, game.playerTransform.position.z, 1);
        }

        [Fact]
        public void EscapeOpensThePauseMenuAndPausesAndAgainCloses()
        {
            Start();
            Do("key Escape", "wait 2");
            Assert.Equal(EGameMenuId.InGame_Pausa, Menu);
            Assert.True(game.paused);
            Assert.Contains("Back to game", Do("screen"));
            Do("key Escape", "wait 2");
            Assert.Equal(EGameMenuId.None, Menu);
            Assert.False(game.paused);
        }

        [Fact]
        public void OptionsApplyInGameAndHoldAfterARestart()
        {
            Start();
            // One press of next option raises the quality to 1.
            Do("key Escape", "wait 2", "click CUIPausaMenu.ButtonOptionsMenuAction", "click CQualityButton.button_NextOption");
            Assert.Equal(1, CCraftingDead.Instance.settings.Quality);
            Do("click CUIOptionsMenu.SliderRenderDistanceMove 5", "click CUIOptionsMenu.SliderSensitivityMove 16",
                "click CUIOptionsMenu.SliderSoundVolumeMove 0.5", "click CUIOptionsMenu.ToggleBloodEnabled", "click CUIOptionsMenu.ToggleParticlesEnabled");
            // The weather particle check runs first so the particle state follows the setting. The
            // slider values 5 and 16 must show as a far clip of 50 and a sensitivity of 34.
            void Applied()
            {
                game.weatherController.CheckWeatherParticles(EBiomeType.Plains);
                Assert.Equal(50f, Camera.main.farClipPlane);
                Assert.Equal(34f, game.firstPersonController.m_MouseLook.XSensitivity);
                Assert.Equal(0.5f, AudioListener.volume);
                Assert.False(game.weatherController.GetComponent<ParticleSystem>().isPlaying);
            }
            Applied();
            Do("click CUIOptionsMenu.ButtonBack");
            Assert.Equal(EGameMenuId.InGame_Pausa, Menu);

            Host.Reset(dataFolder);
            Load("Test", false);
            CGameSettings settings = CCraftingDead.Instance.settings;
            // After the restart, the stored quality reads -1 and both toggles stay off. The
            // applied values must still hold.
            Assert.Equal(-1, settings.Quality);
            Assert.False(settings.BloodEnabled || settings.ParticlesEnabled);
            Applied();
        }

        [Fact]
        public void RenameSaveAndQuitThenLoadBringsThePlayerBack()
        {
            Start();
            Do("key Escape", "wait 2", "click CUIPausaMenu.ButtonRenameGameMenuAction", "type Renamed", "click CUIRenameMenu.ButtonRenameGameAction");
            // Moves the body 3 along x and 2 along z. The saved position must come back exactly
            // after the load.
            Vector3 where = body.position += new Vector3(3, 0, 2);
            Do("wait 1", "click CUIPausaMenu.ButtonBackToMainMenuAction");
            Assert.True(Host.RunUntil(() => !CraftingDead.Player.Game.Running, 600)); // the scene leaves once the save thread is done
            // The save exists only under the new name.
            Assert.True(CStorage.WorldExistOnDisk("Renamed", true));
            Assert.False(CStorage.WorldExistOnDisk("Test", true));

            Host.Reset(dataFolder);
            Load("Renamed", true);
            Assert.Equal(where, game.playerTransform.position);
        }

        [Fact]
        public void ARenameToAnEmptyNameOrToAnotherSavedWorldsIsRefused()
        {
            string saves = Path.Combine(Application.persistentDataPath, "saves");
            // A folder named Other stands for a world already saved under that name.
            Directory.CreateDirectory(Path.Combine(saves, "Other"));
            Start();
            Do("key Escape", "wait 2");
            foreach (string name in new[] { "", "Other" })
                Do("click CUIPausaMenu.ButtonRenameGameMenuAction", "type " + name, "click CUIRenameMenu.ButtonRenameGameAction");
            Assert.Equal("Test", world.worldName);
            Do("click CUIPausaMenu.ButtonBackToMainMenuAction");
            Assert.True(Host.RunUntil(() => !CraftingDead.Player.Game.Running, 600));
            // Nothing was written at the top of saves, and the existing Other folder stays empty.
            Assert.Empty(Directory.GetFiles(saves));
            Assert.Empty(Directory.GetFiles(Path.Combine(saves, "Other")));
            Assert.Empty(Host.Exceptions);
        }

        [Fact]
        public void AfterAnHourOfPlayTheRatePopupOpensAndLaterClosesIt()
        {
            CConfigDebug.Instance.noGenerateEnemies = true;
            Start();
            // Each frame is one second, so 3500 frames are about 58 minutes and the popup must not
            // open yet. It must open within 200 more frames, once the hour has passed.
            Host.FrameTime = Time.maximumDeltaTime = Time.fixedDeltaTime = 1f; // a frame a second
            Do("wait 3500");
            Assert.False(game.menuManager.IsPopupsActive);
            Assert.True(Host.RunUntil(() => game.menuManager.IsPopupsActive, 200));
            Assert.Contains("Rate", Do("screen"));
            Do("click CRateMenuPopup.ButtonLater");
            Assert.False(game.menuManager.IsPopupsActive);
        }
    }
}
