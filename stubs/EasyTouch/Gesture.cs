// Stands in for EasyTouch's HedgehogTeam.EasyTouch.Gesture (the plug-in is not here): what a touch gesture reports.
using UnityEngine;

namespace HedgehogTeam.EasyTouch
{
    public class Gesture
    {
        /// <summary>
        /// How far the touch moved since the last frame, in screen pixels.
        /// </summary>
        public Vector2 deltaPosition;

        /// <summary>
        /// How much the distance between the two touches of a pinch changed since the last frame, in screen pixels.
        /// </summary>
        public float deltaPinch;
    }
}
