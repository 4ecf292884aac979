// Stands in for Advanced FPS Counter's CodeStage.AdvancedFPSCounter.AFPSCounter (the plug-in is not here): the
// component (one per app; Instance is the one whose Awake ran) that counts the frame rate and the memory every frame
// unless its OperationMode is Disabled. Nothing is drawn.
using CodeStage.AdvancedFPSCounter.CountersData;

using UnityEngine;

namespace CodeStage.AdvancedFPSCounter
{
    public class AFPSCounter : MonoBehaviour
    {
        public static AFPSCounter Instance { get; private set; }

        public OperationMode OperationMode = OperationMode.Normal;

        public FPSCounterData fpsCounter = new FPSCounterData();

        public MemoryCounterData memoryCounter = new MemoryCounterData();

        private void Awake()
        {
            if (Instance == null)
            {
                Instance = this;
            }
        }

        private void OnDestroy()
        {
            if (Instance == this)
            {
                Instance = null;
            }
        }

        private void Update()
        {
            if (OperationMode == OperationMode.Disabled)
            {
                return;
            }

            fpsCounter.Count(Time.deltaTime);
            memoryCounter.Count();
        }
    }
}
