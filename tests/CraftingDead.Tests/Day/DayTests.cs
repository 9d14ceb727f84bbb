/*
 * Plays the day cycle and the timed survival events through the game loop. The clock is moved with
 * At, and frames run with Do commands. Screen text, music, lights, sounds, player stats and popups
 * are then read back. At writes the clock's seconds directly, so each jump lands a few frames
 * before an hour boundary, and the following "wait" crosses it inside the game's own update.
 */
using System.Linq;
using CraftingDead.Tests.Players;
using CraftingDead.Tests.SolvoTix;
using UnityEngine;
using Xunit;

namespace CraftingDead.Tests.Day
{
    /// <summary>Day and night, the timed actions of the survival game and the weather, from the start.</summary>
    public class DayTests : GameTest
    {
        private CDayController Day => game.dayController;

        /// <summary>Moves the clock to pHours, in the controller's own field; the frames then run on from there.</summary>
        private void At(float pHours)
        {
            // Sets the clock to the fraction pHours / 24 of a day: 20.99 hours is about 87.5% of
            // totalSeconds. The value is written into the backing field of seconds by its name.
            Fields.Set(Day, "<seconds>k__BackingField", Day.totalSeconds * pHours / 24f);
        }

        /// <summary>
        /// Returns the name of the last one-shot clip among the player's audio sources that have
        /// played one.
        /// </summary>
        private string Ambient() => player.gameObject.GetComponents<AudioSource>().Select(a => a.lastOneShotClip?.name).Last(n => n != null);

        [Fact]
        public void ADayPassesIntoNightAndBackWithTheClockLightMusicAndTheDayCount()
        {
            Start(CCraftingDead.EGameMode.CreativeMode);
            AudioSource music = CCraftingDead.Instance.soundManager.GetComponent<AudioSource>();
            Assert.Contains("DayTime: 07:00 Day 1", Do("wait 1", "screen"));
            Assert.Equal("Day", music.clip.name);
            Assert.True(Day.sun.GetComponent<Light>().enabled);
            // The lamp is placed one block above the highest block at column (2, 2), so a torch
            // light exists for the later checks.
            CBlock lamp = world.CreateBlock(EBlockType.Lamp, new CPosition3(2, world.GetHighestBlockHeight(2, 2) + 1, 2), SDirectionInfo.defaultDirection, ESource.PlayerGod);
            Do("wait 20");
            Light torch = Object.FindObjectOfType<CTorchLight>().GetComponent<Light>();
            Assert.Equal(0f, torch.intensity, 2);

            // Jumps to just before 21:00 and runs 20 frames to cross into the night.
            At(20.99f);
            Do("wait 20");
            string screen = Do("screen");
            Assert.Contains("DayTime: 21:0", screen);
            Assert.Contains("Night 1", screen);
            Assert.Contains("NightBegins/Text: Night begins", screen);
            Assert.Equal("Night", music.clip.name);
            Assert.Equal("NightStart", Ambient());
            Assert.Equal(0.067f, RenderSettings.fogColor.b, 3);
            Assert.Equal(0.1f, RenderSettings.ambientSkyColor.r, 3);
            Assert.False(Day.sun.GetComponent<Light>().enabled);
            Assert.Equal(1f, torch.intensity, 2);
            // After 150 more frames the night banner is gone.
            Do("wait 150");
            Assert.DoesNotContain("Night begins", Do("screen"));

            // First midnight is crossed, then 07:00, so the count moves to Day 2.
            At(23.99f);
            Do("wait 5");
            At(6.99f);
            Do("wait 10");
            Assert.Contains("DayTime: 07:0", screen = Do("screen"));
            Assert.Contains("Day 2", screen);
            Assert.Equal("Day", music.clip.name);
            Assert.Equal("DayStart", Ambient());
            Assert.Equal(0.8f, RenderSettings.ambientSkyColor.r, 3);
            Assert.True(Day.sun.GetComponent<Light>().enabled);
            Do("wait 20");
            Assert.Equal(0f, torch.intensity, 2);
            Assert.NotNull(lamp);
        }

        [Fact]
        public void TheSurvivalClockTakesFoodHealsAndOffersNoHelpPackWithoutAVideo()
        {
            CConfigDebug.Instance.noGenerateEnemies = true;
            Start();
            Assert.Equal(79, player.damageHandler.Food); // the first food at the start
            player.GetDamage(10);
            Do("wait 12"); // a game minute
            // The 10 damage is taken and one game minute runs. Health and food read 91 and 78
            // after it.
            Assert.Equal(91, player.damageHandler.Health);
            Assert.Equal(78, player.damageHandler.Food);
            Assert.NotEqual(Vector3.one, game.handPicker.InfoPlayerManager.GetComponentsInChildren<Transform>().First(t => t.name == "Health").localScale); // the heart pulses

            At(8.99f); // 07:40, 08:20 and 08:40 food, one a frame, then the help pack at 09:00
            Do("wait 20");
            Assert.Equal(100, player.damageHandler.Health);
            Assert.Equal(66, player.damageHandler.Food);
            // Without a reward video ready, no help pack popup opens at 09:00, and the game keeps
            // running.
            Assert.False(game.menuManager.IsPopupsActive);
            Assert.False(game.paused);
        }

        [Fact]
        public void ANightLoadedBeforeMidnightHasNoDayOfTimedActionsToCatchUp()
        {
            CConfigDebug.Instance.noGenerateEnemies = true;
            Start();
            At(21.9f);
            Do("wait 40"); // night, and the food due since 07:00, one a frame
            int food = player.damageHandler.Food;
            // Calling Init again with the current values acts as if the save of this moment were
            // loaded. The food must then stay the same, so no missed actions are replayed.
            Day.Init(Day.seconds, false, Day.dayCount, Day.plannedActions); // as the save of this moment loads
            Do("wait 40");
            Assert.Contains("Night 1", Do("screen"));
            Assert.Equal(food, player.damageHandler.Food);
        }

        [Fact]
        public void WithAVideoReadyTheHelpPackOpensAt9AndItsVideoGivesItsItems()
        {
            CConfigDebug.Instance.noGenerateEnemies = true;
            Start();
            // With a video ready, the 09:00 help pack opens as a popup and pauses the game.
            CCraftingDead.Instance.adController.SetRewardVideoReadyForTest(true);
            At(8.99f);
            Do("wait 20");
            Assert.True(game.menuManager.IsPopupsActive);
            Assert.True(game.paused);
            string screen = Do("screen");
            Assert.Contains("InGame_HelpPack/Title: A help pack for a video", screen);
            // The arrow count is read from the label, with its trailing 'x' removed: "8x" gives 8.
            int arrows = int.Parse(game.menuManager.GetComponentsInChildren<UnityEngine.UI.Text>().First(t => t.name == "Amount1").text.TrimEnd('x'));
            Do("click CUIHelpPack.OkButton");
            Assert.False(game.menuManager.IsPopupsActive);
            Assert.False(game.paused);
            Assert.Equal(arrows, player.GetAmountItem(EBlockType.StoneArrow));
            Assert.InRange(arrows, 4, 16);
            // Claiming the pack uses up the ready video.
            Assert.False(CCraftingDead.Instance.adController.isAdForRewardVideoRdy);
        }

        [Fact]
        public void ParticlesOffHideTheWeatherAndOnBringItBack()
        {
            Start();
            Assert.Contains("Player/Weather: (particles)", Do("wait 30", "screen"));
            // Pause, open the options and turn particles off, then let 30 frames pass. The weather
            // entry leaves the screen dump.
            Do("key Escape", "click CUIPausaMenu.ButtonOptionsMenuAction", "click CUIOptionsMenu.ToggleParticlesEnabled", "wait 30");
            Assert.DoesNotContain("Weather", Do("screen"));
            Do("click CUIOptionsMenu.ToggleParticlesEnabled", "wait 30");
            Assert.Contains("Player/Weather: (particles)", Do("screen"));
        }
    }
}
