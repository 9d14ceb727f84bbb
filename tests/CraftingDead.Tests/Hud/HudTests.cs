/*
 * Drives a started game through its text commands and reads the HUD back from the screen dump,
 * whose lines read as a path and its text. The tests cover the stats, clock and compass after a
 * bed is placed, the heart button with and without a ready reward video, fades shown again partway
 * through a fade-out, and Escape on a popup above the pause menu. Each test calls Start first. Do
 * returns null when every command is accepted and a "refused: ..." string when one is not.
 */
using System.Linq;
using CraftingDead.Tests.Players;
using CraftingDead.Tests.SolvoTix;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace CraftingDead.Tests.Hud
{
    /// <summary>The HUD, its heart button for a video and the popups over the pause menu, from the start.</summary>
    public class HudTests : GameTest
    {
        [Fact]
        public void TheScreenShowsTheStatsTheClockAndTheCompassPointsAtThePlacedBed()
        {
            Start();
            string screen = Do("screen");
            // A fresh game starts at health 100, food 79, armour 0 and 07:00 on day 1, and there
            // is no bed yet, so the compass has no bed marker.
            Assert.Contains("Info/Health/Value: 100", screen);
            Assert.Contains("Info/Food/Value: 79", screen);
            Assert.Contains("Info/Armor/Value: 0", screen);
            Assert.Contains("DayTime: 07:00 Day 1", screen);
            Assert.DoesNotContain("Compass/Bed", screen);

            // The bed goes on the first block above the highest one in column (5, 0), so it stands
            // on the surface.
            int h = world.GetHighestBlockHeight(5, 0);
            world.CreateBlock(EBlockType.Bed, new CPosition3(5, h + 1, 0), SDirectionInfo.defaultDirection, ESource.PlayerGod);
            // One wait lets the game take in the new bed, set the respawn point and show both its
            // tooltip and its compass marker.
            screen = Do("wait 1", "screen");
            Assert.Contains("Tooltip: Respawn point was set.", screen);
            Assert.Contains("Compass/Bed: Bed (at x 96)", screen); // facing +z, the bed 96 degrees right
            Do("axis \"Mouse X\" 3.6"); // turned 90 degrees right
            // The marker moves from 96 to 96 minus the 90-degree turn, which is 6.
            Assert.Contains("Compass/Bed: Bed (at x 6)", Do("screen"));
            Assert.DoesNotContain("Compass/Flag", Do("screen"));

            // Opening the inventory from the bar hides the info panel, and Escape with one wait
            // brings it back.
            Do("click CBottomBarManager.ItemInventoryClick");
            Assert.DoesNotContain("Info/Health", Do("screen"));
            Do("key Escape", "wait 1");
            Assert.Contains("Info/Health/Value", Do("screen"));
        }

        [Fact]
        public void HurtTheHeartButtonShowsButCannotBeUsedWithNoVideoReady()
        {
            Start();
            Assert.DoesNotContain("HeartButton", Do("screen"));
            // 30 damage takes health from 100 to 70, so the button appears offering +50.
            player.GetDamage(30);
            Assert.Contains("HeartButton/healthText: +50", Do("screen"));
            // With no video ready, the click is refused and health stays at 70.
            Assert.Equal("refused: Canvas/Hud/HeartButton cannot be used", Do("click CAdHealthController.ButtonShowAdAction"));
            Assert.Equal(70, player.damageHandler.Health);
        }

        [Fact]
        public void WithAVideoReadyTheHeartButtonGivesFiftyHealth()
        {
            Start();
            // Marks a reward video as ready so that the heart button's click goes through.
            CCraftingDead.Instance.adController.SetRewardVideoReadyForTest(true);
            player.GetDamage(60);
            // 60 damage leaves 40, and the accepted click adds 50 to reach 90.
            Assert.Null(Do("click CAdHealthController.ButtonShowAdAction"));
            Assert.Equal(90, player.damageHandler.Health);
            Assert.StartsWith("refused", Do("click CAdHealthController.ButtonShowAdAction")); // the video is used up
        }

        [Fact]
        public void AFadedImageOrTextShownAgainDuringItsFadeOutStaysShown()
        {
            Start();
            // The HUD's single fade image is the night banner. The text fade is built here with a
            // one-second fade, and its Text is wired in by field.
            CFadeImageComponent night = game.hudMenu.GetComponentsInChildren<CFadeImageComponent>(true).Single();
            CFadeTextComponent text = Make<Text>().gameObject.AddComponent<CFadeTextComponent>();
            Fields.Set(text, "text", text.GetComponent<Text>());
            Fields.Set(text, "fadeDuration", 1f);
            night.ShowFade();
            text.ShowFade();
            // Both are fully shown, then start fading out, then are shown again 10 steps into the
            // fade. After 40 more steps they must be opaque and active rather than finishing the
            // earlier fade-out.
            Do("wait 40");
            night.HideFade();
            text.HideFade();
            Do("wait 10");
            night.ShowFade();
            // The text uses Show rather than ShowFade, so the direct path is checked alongside the
            // faded one.
            text.Show();
            Do("wait 40");
            Assert.Contains("NightBegins/Text: Night begins", Do("screen"));
            Assert.Equal(1f, night.GetComponent<Image>().color.a);
            Assert.True(text.gameObject.activeSelf);
            Assert.Equal(1f, text.GetComponent<Text>().color.a);
        }

        [Fact]
        public void APopupOverThePauseMenuClosesAloneOnEscapeAndTheGameStaysPaused()
        {
            Start();
            // Escape opens the pause menu and pauses the game.
            Do("key Escape", "wait 1");
            game.menuManager.OpenPopup(26, playSound: false, disableControlls: true); // as the rate timer opens it
            // This Escape closes only the popup: the pause menu stays current and the game stays
            // paused.
            Do("key Escape", "wait 1");
            Assert.False(game.menuManager.IsPopupsActive);
            Assert.Equal(EGameMenuId.InGame_Pausa, game.menuManager.GetActualMenuId());
            Assert.True(game.paused);
        }
    }
}
