/*
 * Tests for timer components that keep a start time in PlayerPrefs. Each test seeds or leaves a
 * stored time, builds a component with Make and sets its private fields by name, then drives it
 * with counted Host frames. Host.Reset over the same dataFolder stands for a new run, so what a
 * fresh component reads afterwards shows what the first run saved. Frame counts are chosen on each
 * side of an interval: one run too short to pass it, then one that passes it.
 */
using System;
using SolvoTix;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace CraftingDead.Tests.SolvoTix
{
    /// <summary>
    /// Counts how often the base class calls its finished hook, so a test can check that it fires
    /// once.
    /// </summary>
    public class TestCounter : CRealTimeCounter
    {
        public int finished;
        protected override void OnCountdownFinished() { finished++; }
    }

    /// <summary>
    /// The timers count the device's clock (UnbiasedTime), which runs with the simulated frames.
    /// </summary>
    public class TimedEventTests : EngineTest
    {
        /// <summary>
        /// Stores a start secondsAgo before now, as the DateTime.ToBinary long written as text. For
        /// example, 150 puts the start 150 s in the past, so a 100 s interval reads as -50 s
        /// remaining.
        /// </summary>
        private static void StoreTime(string key, double secondsAgo)
        {
            PlayerPrefs.SetString(key, DateTime.Now.AddSeconds(-secondsAgo).ToBinary().ToString());
        }

        private static T Timed<T>(long seconds) where T : CEventController
        {
            T timed = Make<T>();
            Fields.Set(timed, "timeBetweenEvent", seconds);
            return timed;
        }

        [Fact]
        public void EventFiresAfterItsIntervalAndItsStartIsKeptAcrossRuns()
        {
            StoreTime("CEventControllerEventTime", 150);
            var timed = Timed<CEventController>(100);
            // The stored start is read on creation: 100 - 150 = -50 s remaining, with the range
            // allowing for elapsed time.
            Assert.InRange(timed.GetRemainingTime, -51, -49);
            int fired = 0;
            timed.StartEventTimer(() => fired++);
            Assert.True(timed.IsRunning);
            Assert.InRange(timed.GetRemainingTime, 99, 100);
            // Once stopped, the 3100 frames below fire nothing, although that many frames fire a
            // running timer later on.
            timed.StopEventTimer();
            Assert.False(timed.IsRunning);
            Host.Run(3100);
            Assert.Equal(0, fired);

            // The start written by StartEventTimer is read back after the reset, leaving about 100
            // s. That falls between 2900 and 3100 frames, and after firing once the timer stops.
            Host.Reset(dataFolder);
            timed = Timed<CEventController>(100);
            Assert.InRange(timed.GetRemainingTime, 98, 100);
            timed.StartEventTimer(() => fired++);
            Host.Run(2900);
            Assert.Equal(0, fired);
            Host.Run(200);
            Assert.Equal(1, fired);
            Assert.False(timed.IsRunning);
        }

        [Fact]
        public void RatePopupShowsAtMostMaxMenuShowTimesEachAfterTheLastWasClosed()
        {
            var rate = Make<CRateController>();
            rate.MaxMenuShow = 7;
            rate.RateMenuTime = 2;
            int shows = 0;
            // A paused controller refuses to start and returns false.
            rate.IsPaused = true;
            Assert.False(rate.StartTimer(() => shows++));
            rate.IsPaused = false;
            Assert.True(rate.StartTimer(() => shows++));
            for (int i = 1; i <= 7; i++)
            {
                // With RateMenuTime 2 each show comes within 90 frames. The next 90 frames bring
                // no second show until OnMenuAction closes the popup.
                Assert.True(Host.RunUntil(() => shows == i, 90), "show " + i);
                Host.Run(90);
                Assert.Equal(i, shows);
                rate.OnMenuAction();
            }
            // Seven closes reach MaxMenuShow, so 200 more frames show nothing and the timer has
            // stopped.
            Host.Run(200);
            Assert.Equal(7, shows);
            Assert.False(rate.IsRunning);
        }

        [Fact]
        public void RateTimeIsReadOnStartAndSavedOnDestroyUnderItsOwnKey()
        {
            // Both keys are seeded. The -400 below (3600 - 4000) shows the rate controller reads
            // its own key, because the base key would give about 3590.
            StoreTime("CEventControllerEventTime", 10);
            StoreTime("CRateControllerEventTime", 4000);
            var rate = Timed<CRateController>(3600);
            rate.MaxMenuShow = 7;
            Assert.InRange(rate.GetRemainingTime, -401, -399);
            Assert.True(rate.StartTimer(() => { }));
            Assert.InRange(rate.GetRemainingTime, 3599, 3600);

            // The start set by StartTimer is read back after the reset, leaving about 3600 s.
            Host.Reset(dataFolder);
            rate = Timed<CRateController>(3600);
            Assert.InRange(rate.GetRemainingTime, 3598, 3600);
        }

        [Fact]
        public void HourBonusIsLockedWithACountdownThenUnlocksPulsingUntilClaimed()
        {
            CHourBonusButton bonus;
            Button button;
            Text time;
            CScaleAnimationComponent pulse;
            // With messages deferred, the component first runs with the button, text and 2 s
            // interval below already in place.
            using (Host.DeferMessages())
            {
                var go = new GameObject("Bonus", typeof(Button), typeof(CScaleAnimationComponent));
                button = go.GetComponent<Button>();
                pulse = go.GetComponent<CScaleAnimationComponent>();
                time = Make<Text>("Time");
                bonus = go.AddComponent<CHourBonusButton>();
                Fields.Set(bonus, "thisButton", button);
                Fields.Set(bonus, "timeText", time);
                Fields.Set(bonus, "finalTextId", "Bonus.Ready");
                Fields.Set(bonus, "showHours", true);
                Fields.Set(bonus, "showMinutes", true);
                Fields.Set(bonus, "showSeconds", true);
                Fields.Set(bonus, "timeBetweenEvent", 2L);
            }
            Assert.False(button.interactable);
            // Locked, with the 2 s shown as hours, minutes and seconds because all three show
            // flags are set.
            Assert.Equal("00:00:02", time.text);
            Host.Run(20);
            Assert.False(button.interactable);
            Assert.False(pulse.IsPulsing);
            // 20 frames fall short of 2 s and 70 frames pass it. The button then unlocks, pulses
            // and shows finalTextId instead of the time.
            Host.Run(50);
            Assert.True(button.interactable);
            Assert.True(pulse.IsPulsing);
            Assert.Equal("Bonus.Ready", time.text);

            // Claiming restarts the interval: the button is locked again, stops pulsing and shows
            // 2 s.
            bonus.ResetClickAction();
            Assert.False(button.interactable);
            Assert.False(pulse.IsPulsing);
            Assert.Equal("00:00:02", time.text);
        }

        [Fact]
        public void CountdownIsKeptAcrossRunsAndFinishesOnce()
        {
            // The first run stores a 100 s countdown under the key "chest".
            using (Host.DeferMessages())
            {
                var counter = Make<TestCounter>();
                Fields.Set(counter, "key", "chest");
                Fields.Set(counter, "timeToCountdown", 100);
            }
            Host.Quit();

            Host.Reset(dataFolder);
            TestCounter again;
            using (Host.DeferMessages())
            {
                // Same key but only 1 s. A remaining time of 98 to 100 s shows the stored
                // countdown wins over the new timeToCountdown.
                again = Make<TestCounter>();
                Fields.Set(again, "key", "chest");
                Fields.Set(again, "timeToCountdown", 1);
            }
            Assert.InRange(again.GetTimeRemaining().TotalSeconds, 98, 100);
            // ResetTimer starts over with this object's 1 s, which 35 frames pass, and the
            // finished hook runs once.
            again.ResetTimer();
            Assert.False(again.CountdownFinished());
            Host.Run(35);
            Assert.True(again.CountdownFinished());
            Assert.Equal(1, again.finished);
        }
    }
}
