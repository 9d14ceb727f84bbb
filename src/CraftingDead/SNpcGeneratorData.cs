using System;

namespace CraftingDead
{
    /// <summary>
    /// When one NPC type spawns: from which day on, and how likely.
    /// </summary>
    public struct SNpcGeneratorData
    {
        public int minDaysCount;

        public float GetProbability(bool pIsDay, int pDayCount)
        {
            throw new NotImplementedException();
        }
    }
}
