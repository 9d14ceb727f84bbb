using System;

namespace CraftingDead
{
    /// <summary>
    /// When one NPC type spawns: from which day on, and how likely, as a weight against the
    /// other types. The weight grows by perDay for each day past minDaysCount.
    /// </summary>
    public struct SNpcGeneratorData
    {
        public int minDaysCount;
        public float dayProbability;
        public float nightProbability;
        public float perDay;

        public SNpcGeneratorData(int pMinDaysCount, float pDayProbability, float pNightProbability, float pPerDay = 0f)
        {
            minDaysCount = pMinDaysCount;
            dayProbability = pDayProbability;
            nightProbability = pNightProbability;
            perDay = pPerDay;
        }

        public float GetProbability(bool pIsDay, int pDayCount)
        {
            return (pIsDay ? dayProbability : nightProbability) * (1f + perDay * Math.Max(0, pDayCount - minDaysCount));
        }
    }
}
