// Stands in for EasyTouch's HedgehogTeam.EasyTouch.EasyTouch (the plug-in is not here): the static gesture events
// that an input manager listens to. The Unity stand-in has no touch screen, so nothing raises them.
using UnityEngine;

namespace HedgehogTeam.EasyTouch
{
    public class EasyTouch : MonoBehaviour
    {
        public delegate void DoubleTapHandler(Gesture gesture);

        public delegate void SwipeStartHandler(Gesture gesture);

        public delegate void SwipeHandler(Gesture gesture);

        public delegate void SwipeEndHandler(Gesture gesture);

        public delegate void PinchInHandler(Gesture gesture);

        public delegate void PinchOutHandler(Gesture gesture);

        public delegate void PinchEndHandler(Gesture gesture);

        public static event DoubleTapHandler On_DoubleTap;

        public static event SwipeStartHandler On_SwipeStart;

        public static event SwipeHandler On_Swipe;

        public static event SwipeEndHandler On_SwipeEnd;

        public static event PinchInHandler On_PinchIn;

        public static event PinchOutHandler On_PinchOut;

        public static event PinchEndHandler On_PinchEnd;
    }
}
