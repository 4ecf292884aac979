/*
 * Relays seven EasyTouch gestures to its own public events. These are double tap, swipe start,
 * swipe, swipe end, pinch in, pinch out and pinch end. Each one goes through a private handler
 * that passes the same Gesture object on unchanged. The private handlers are attached to
 * EasyTouch's static events only between OnEnable and OnDisable, so listeners of this component
 * need no link to EasyTouch themselves.
 */
using System;
using HedgehogTeam.EasyTouch;
using UnityEngine;

namespace Common.Managers.Input
{
    /// <summary>
    /// Passes EasyTouch's gestures on to its listeners while it is enabled, so the map only takes
    /// input while the input manager's object is active.
    /// </summary>
    public class EasyTouchInputManager : MonoBehaviour
    {
        /// <summary>
        /// Each event carries EasyTouch's own Gesture for that touch, as EasyTouch raised it.
        /// </summary>
        public event Action<Gesture> OnDoubleTap;

        public event Action<Gesture> OnSwipeStart;
        public event Action<Gesture> OnSwipe;
        public event Action<Gesture> OnSwipeEnd;

        public event Action<Gesture> OnPinchIn;
        public event Action<Gesture> OnPinchOut;
        public event Action<Gesture> OnPinchEnd;

        /// <summary>
        /// Every subscription here needs a matching removal in OnDisable. Without it, a disabled or
        /// destroyed manager would still be called by the static events, and it would be subscribed
        /// a second time on the next enable.
        /// </summary>
        private void OnEnable()
        {
            EasyTouch.On_DoubleTap += EasyTouch_DoubleTap;

            EasyTouch.On_SwipeStart += EasyTouch_SwipeStart;
            EasyTouch.On_Swipe += EasyTouch_Swipe;
            EasyTouch.On_SwipeEnd += EasyTouch_SwipeEnd;

            EasyTouch.On_PinchIn += EasyTouch_PinchIn;
            EasyTouch.On_PinchOut += EasyTouch_PinchOut;
            EasyTouch.On_PinchEnd += EasyTouch_PinchEnd;
        }

        /// <summary>
        /// The removals are the same method groups as the ones added, so they match the added
        /// delegates and detach them.
        /// </summary>
        private void OnDisable()
        {
            EasyTouch.On_DoubleTap -= EasyTouch_DoubleTap;

            EasyTouch.On_SwipeStart -= EasyTouch_SwipeStart;
            EasyTouch.On_Swipe -= EasyTouch_Swipe;
            EasyTouch.On_SwipeEnd -= EasyTouch_SwipeEnd;

            EasyTouch.On_PinchIn -= EasyTouch_PinchIn;
            EasyTouch.On_PinchOut -= EasyTouch_PinchOut;
            EasyTouch.On_PinchEnd -= EasyTouch_PinchEnd;
        }

        /// <summary>
        /// Each relay checks for listeners, because raising an event that has none would throw a
        /// NullReferenceException.
        /// </summary>
        private void EasyTouch_DoubleTap(Gesture gesture)
        {
            if (OnDoubleTap != null)
                OnDoubleTap(gesture);
        }

        private void EasyTouch_SwipeStart(Gesture gesture)
        {
            if (OnSwipeStart != null)
                OnSwipeStart(gesture);
        }

        private void EasyTouch_Swipe(Gesture gesture)
        {
            if (OnSwipe != null)
                OnSwipe(gesture);
        }

        private void EasyTouch_SwipeEnd(Gesture gesture)
        {
            if (OnSwipeEnd != null)
                OnSwipeEnd(gesture);
        }

        private void EasyTouch_PinchIn(Gesture gesture)
        {
            if (OnPinchIn != null)
                OnPinchIn(gesture);
        }

        private void EasyTouch_PinchOut(Gesture gesture)
        {
            if (OnPinchOut != null)
                OnPinchOut(gesture);
        }

        private void EasyTouch_PinchEnd(Gesture gesture)
        {
            if (OnPinchEnd != null)
                OnPinchEnd(gesture);
        }
    }
}
