/*
 * Polls the screen size in every frame and compares the orientation with the last one seen. Awake
 * records the starting orientation first, so the orientation at startup raises no event, and only
 * a later change does.
 */
using System;
using Common.Managers.Display.Types;
using UnityEngine;

namespace Common.Managers.Display
{
    /// <summary>
    /// Watches the screen and raises ScreenOrientationChanged in the frame its orientation
    /// changes. A square screen counts as portrait.
    /// </summary>
    public class ScreenManager : MonoBehaviour
    {
        public event Action<ScreenOrientationType> ScreenOrientationChanged;

        private ScreenOrientationType _orientationType;

        private void Awake()
        {
            _orientationType = GetOrientationType();
        }

        private void Update()
        {
            ScreenOrientationType orientationType = GetOrientationType();
            // An unchanged orientation returns early, so listeners hear only changes and not each
            // frame.
            if (orientationType == _orientationType)
                return;

            _orientationType = orientationType;
            if (ScreenOrientationChanged != null)
                ScreenOrientationChanged(orientationType);
        }

        private ScreenOrientationType GetOrientationType()
        {
            // The comparison is strict: 1080 by 1080 gives Portrait, and 1081 by 1080 gives
            // Landscape.
            return Screen.width > Screen.height
                ? ScreenOrientationType.Landscape
                : ScreenOrientationType.Portrait;
        }
    }
}
