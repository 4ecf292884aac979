// Stands in for Advanced FPS Counter's CodeStage.AdvancedFPSCounter.CountersData.MemoryCounterData (the plug-in is
// not here): the memory the process has allocated, in bytes, as the managed heap reports it.
using System;

namespace CodeStage.AdvancedFPSCounter.CountersData
{
    public class MemoryCounterData
    {
        public long LastTotalValue { get; private set; }

        internal void Count()
        {
            LastTotalValue = GC.GetTotalMemory(false);
        }
    }
}
