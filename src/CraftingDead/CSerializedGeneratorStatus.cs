using System;
using System.Collections.Generic;

namespace CraftingDead
{
    /// <summary>
    /// Generator statuses of one column of chunks in the world save (s), bottom chunk first.
    /// </summary>
    [Serializable]
    public class CSerializedGeneratorStatus
    {
        public List<GeneratorStatus> s;
    }
}
