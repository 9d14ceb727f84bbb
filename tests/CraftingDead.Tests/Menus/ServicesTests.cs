/*
 * Checks three services outside a running game: settings saved and read back after a restart,
 * rewarded videos that pay once per ready video, and a tooltip queue that shows its texts one at a
 * time for their durations.
 */
using CraftingDead.Tests.SolvoTix;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace CraftingDead.Tests.Menus
{
    public class ServicesTests : EngineTest
    {
        [Fact]
        public void SettingsAreKeptBetweenRuns()
        {
            // A fresh game's settings start with render distance 80, quality 1, and blood and
            // particles on.
            CGameSettings settings = Make<CCraftingDead>().settings;
            Assert.Equal(80f, settings.RenderDistance);
            Assert.Equal(1, settings.Quality);
            Assert.True(settings.BloodEnabled && settings.ParticlesEnabled);

            settings.RenderDistance = 140f;
            settings.TouchSensitivity = 3f;
            settings.MasterVolume = 0.25f;
            settings.BloodEnabled = false;
            settings.ParticlesEnabled = false;
            settings.Quality = -1;

            // Host.Reset keeps the data folder, so the new game reads back the changed values,
            // including the quality of -1.
            Host.Reset(dataFolder);
            settings = Make<CCraftingDead>().settings;
            Assert.Equal(140f, settings.RenderDistance);
            Assert.Equal(3f, settings.TouchSensitivity);
            Assert.Equal(0.25f, settings.MasterVolume);
            Assert.False(settings.BloodEnabled || settings.ParticlesEnabled);
            Assert.Equal(-1, settings.Quality);
        }

        [Fact]
        public void RewardedAdsRefuseWithoutAReadyVideoAndRewardOnceWithOne()
        {
            var ads = new CAdController();
            int rewards = 0;
            // Without a ready video, both requests are refused and no reward is paid.
            ads.ShowAdForHealth(() => rewards++);
            ads.ShowAdForHelpPack(() => rewards++);
            Assert.Equal(0, rewards);

            ads.SetRewardVideoReadyForTest(true);
            // The first request uses the ready video and clears the flag, so the health request
            // after it pays nothing.
            ads.ShowAdForHelpPack(() => rewards++);
            ads.ShowAdForHealth(() => rewards++);
            Assert.Equal(1, rewards);
            Assert.False(ads.isAdForRewardVideoRdy);
        }

        [Fact]
        public void TooltipsShowOneAtATimeEachForItsTime()
        {
            Text text = Make<Text>("Tooltip");
            CTooltipController tooltips;
            using (Host.DeferMessages())
            {
                // The controller is added while messages are deferred, and its tooltip Text is set
                // by field before any of them run.
                tooltips = text.gameObject.AddComponent<CTooltipController>();
                Fields.Set(tooltips, "tooltipText", text);
            }
            int shown = 0;
            tooltips.OnTooltipShowAction = () => shown++;

            // The first tooltip shows at once, the other two wait in the queue, and the show
            // callback has fired once.
            tooltips.AddTooltip("a", 1f);
            tooltips.AddTooltip("b");
            tooltips.AddTooltip("c", 1f);
            Assert.Equal("a", text.text);
            Assert.Equal(2, tooltips.QueueSize);
            Assert.Equal(1, shown);

            // A one-second tooltip is still shown after 25 steps and has been replaced within 35.
            Host.Run(25);
            Assert.Equal("a", text.text);
            Host.Run(10);
            Assert.Equal("b", text.text);
            Assert.Equal(1, tooltips.QueueSize);

            // "b", added with no time, is still shown after 80 steps and gone within 100, so its
            // default time is longer than one second.
            Host.Run(80);
            Assert.Equal("b", text.text);
            Host.Run(20);
            Assert.Equal("c", text.text);
            // When "c"'s time ends with the queue empty, the text is cleared and disabled. The
            // callback fired once for each tooltip.
            Host.Run(35);
            Assert.Equal("", text.text);
            Assert.False(text.enabled);
            Assert.Equal(3, shown);
        }
    }
}
