/*
 * Drives the cat character's Spine animation as a small state machine and forwards taps on it.
 * ChangeState either plays a state at once, when the cat is idle or the change is forced, or
 * queues it in _nextCharacterState. Animation_Complete applies the queued state when the current
 * animation finishes and falls back to Idle when nothing is queued, and UpdateState maps the
 * current state to an animation on track 0. A one-shot callback fires on the skeleton's boer, pick
 * or TNT action event, so callers can time game effects to the animation.
 */
using Spine;
using Spine.Unity;

using System;

using UnityEngine;

using AnimationState = Spine.AnimationState;
using Event = Spine.Event;

namespace Modules.App.Controller.Characters
{
    public class CatCharacterController : MonoBehaviour
    {
        [SerializeField]
        private SkeletonAnimation _skeletonAnimator;
        [SerializeField]

        private SpineClick _spineClick;
        [SerializeField]
        private Material[] _catMaterials;

        public bool bForceChange = false;
        public bool bIdle = false;
        public bool bBoer = false;
        public bool bMaracas = false;
        public bool bSus = false;
        public bool bPaw = false;
        public bool bScared = false;
        public bool bHandsup = false;
        public bool bTNT = false;
        public bool bTap = false;
        public bool bPick = false;
        public bool bVictoryBegin = false;
        public bool bVictoryLoop = false;
        public bool bVictoryEnd = false;

        /// <summary>
        /// Cached in Start; UpdateState does nothing while it is null, so ChangeState calls before
        /// Start only change the stored state.
        /// </summary>
        private AnimationState _animationState;
        private CatCharacterState _characterState;

        /// <summary>
        /// State queued for the next animation completion; None means nothing is queued, in which
        /// case a looping animation keeps looping and a finished one-shot returns to Idle.
        /// </summary>
        private CatCharacterState _nextCharacterState;

        /// <summary>
        /// When true, taps on the skeleton are dropped rather than forwarded.
        /// </summary>
        private bool _lockInput;

        /// <summary>
        /// Cleared after it fires, so one assignment runs at most once; a later assignment before
        /// the event replaces it.
        /// </summary>
        private Action _actionOnceCallback;
        /// <summary>
        /// Invoked by OnTap for each tap that arrives while input is unlocked.
        /// </summary>
        public Action _actionCharacterTap;

        private void Start()
        {
            _spineClick._actionSpineTap += OnTap;
            _skeletonAnimator.state.Event += Animation_Event;
            _skeletonAnimator.state.Complete += Animation_Complete;

            _animationState = _skeletonAnimator.state;

            // Queuing Idle makes the first completed animation switch the cat to the idle loop.
            _nextCharacterState = CatCharacterState.Idle;

            _lockInput = false;
        }

        private void OnDestroy()
        {
            // Removes the same handlers, so the click component and the skeleton stop calling into
            // a destroyed object.
            _spineClick._actionSpineTap -= OnTap;
            _skeletonAnimator.state.Event -= Animation_Event;
            _skeletonAnimator.state.Complete -= Animation_Complete;
        }

        public void OnTap()
        {
            if (_actionCharacterTap != null && _lockInput == false)
            {
                _actionCharacterTap();
            }
        }

        public void LockInput(bool locked)
        {
            _lockInput = locked;
        }

        private void Animation_Event(AnimationState state, int trackIndex, Event @event)
        {
            // Only the three action events trigger the callback; any other event name is ignored.
            if(string.Equals(@event.Data.Name, CatCharacterEvents.BoerAction) || string.Equals(@event.Data.Name, CatCharacterEvents.PickAction) || string.Equals(@event.Data.Name, CatCharacterEvents.TNTAction))
            {
                if (_actionOnceCallback != null)
                {
                    _actionOnceCallback();
                }

                // Cleared even when nothing was set, so the callback can't fire again on the next
                // action event.
                _actionOnceCallback = null;
            }
        }

        private void Animation_Complete(AnimationState state, int trackIndex, int loopCount)
        {
            // Reads the Loop flag of the track entry that just completed.
            var isTrackLooped = state.Tracks.Items[trackIndex].Loop;

            // A looping animation with nothing queued is left running; every other completion
            // advances the state.
            if (isTrackLooped == true && _nextCharacterState == CatCharacterState.None)
            {
                return;
            }

            // Finishing VictoryBegin always leads to VictoryLoop, overriding anything queued
            // meanwhile.
            if(_characterState == CatCharacterState.VictoryBegin)
            {
                _nextCharacterState = CatCharacterState.VictoryLoop;
            }
            
            _characterState = _nextCharacterState;
            _nextCharacterState = CatCharacterState.None;

            // Example: Maracas is playing and ChangeState(Tap) queued Tap; when Maracas completes
            // Tap plays, and when Tap completes the queue is None, so the cat returns to Idle.
            if(_characterState == CatCharacterState.None)
            {
                _characterState = CatCharacterState.Idle;
            }

            UpdateState();
        }

        public void SetColors(Color catTint, Color catRim)
        {
            // Writes both colour properties on every material in the serialized list.
            foreach (var MATERIAL in _catMaterials)
            {
                MATERIAL.SetColor("_MainColor", catTint);
                MATERIAL.SetColor("_RimColor", catRim);
            }
        }

        public void SetActionOnceCallback(Action callback)
        {
            _actionOnceCallback = callback;
        }

        /// <summary>
        /// Switches at once from Idle or when forced. Otherwise the state is queued for the next
        /// Complete. A given action callback runs once on the animation's action event, as one set
        /// by SetActionOnceCallback.
        /// </summary>
        public void ChangeState(CatCharacterState characterState, bool forceChange = false, Action actionCallback = null)
        {
            // The callback is stored before the state check, so it is kept even when the requested
            // state is only queued or dropped.
            if (actionCallback != null)
            {
                SetActionOnceCallback(actionCallback);
            }

            // An idle cat or a forced change switches at once.
            if(_characterState == CatCharacterState.Idle || forceChange == true)
            {
                // Only reachable when forced, since an idle cat is not in Tap; a forced Tap over a
                // running Tap is dropped instead of restarting it.
                if(characterState == CatCharacterState.Tap && _characterState == CatCharacterState.Tap)
                {
                    return;
                }

                // Keeps the victory sequence from restarting once it has begun.
                if (characterState == CatCharacterState.VictoryBegin)
                {
                    if (_characterState == CatCharacterState.VictoryLoop || _characterState == CatCharacterState.VictoryBegin)
                    {
                        return;
                    }
                }

                _characterState = characterState;

                // Discards any earlier queued request, so when the new animation ends the cat goes
                // to Idle, or to VictoryLoop after VictoryBegin, rather than to that older
                // request.
                _nextCharacterState = CatCharacterState.None;

                UpdateState();
            }
            else
            {
                // During the victory loop only VictoryEnd may be queued; other requests are
                // dropped.
                if(_characterState == CatCharacterState.VictoryLoop && characterState != CatCharacterState.VictoryEnd)
                {
                    return;
                }

                // Requesting the state already playing queues Idle, so the animation is not
                // repeated; otherwise the newest request replaces any earlier queued one.
                if (_characterState == characterState)
                {
                    _nextCharacterState = CatCharacterState.Idle;
                }
                else
                {
                    _nextCharacterState = characterState;
                }
            }
        }

        private void UpdateState()
        {
            // Nothing plays before Start has cached the animation state.
            if(_animationState == null)
            {
                return;
            }

            switch(_characterState)
            {
                // None plays nothing and leaves the current animation as it is.
                case CatCharacterState.None:
                    {

                    }
                    break;
                // Idle and VictoryLoop loop; every other state plays once, so its completion
                // drives Animation_Complete to the next state.
                case CatCharacterState.Idle:
                    {
                        _animationState.SetAnimation(0, CatCharacterAnimations.Idle, true);
                    }
                    break;
                case CatCharacterState.Maracas:
                    {
                        _animationState.SetAnimation(0, CatCharacterAnimations.Maracas, false);
                    }
                    break;
                case CatCharacterState.HandsUp:
                    {
                        _animationState.SetAnimation(0, CatCharacterAnimations.Handsup, false);
                    }
                    break;
                case CatCharacterState.Suspect:
                    {
                        _animationState.SetAnimation(0, CatCharacterAnimations.Suspecting, false);
                    }
                    break;
                case CatCharacterState.WithPick:
                    {
                        _animationState.SetAnimation(0, CatCharacterAnimations.Pick, false);
                    }
                    break;
                case CatCharacterState.WithBoer:
                    {
                        _animationState.SetAnimation(0, CatCharacterAnimations.Boer, false);
                    }
                    break;
                case CatCharacterState.WithPaw:
                    {
                        _animationState.SetAnimation(0, CatCharacterAnimations.WithPaw, false);
                    }
                    break;
                case CatCharacterState.TNT:
                    {
                        _animationState.SetAnimation(0, CatCharacterAnimations.TNT, false);
                    }
                    break;
                case CatCharacterState.Scared:
                    {
                        _animationState.SetAnimation(0, CatCharacterAnimations.Scared, false);
                    }
                    break;
                case CatCharacterState.Tap:
                    {
                        _animationState.SetAnimation(0, CatCharacterAnimations.Tap, false);
                    }
                    break;
                case CatCharacterState.VictoryBegin:
                    {
                        _animationState.SetAnimation(0, CatCharacterAnimations.VictoryBegin, false);
                    }
                    break;
                case CatCharacterState.VictoryLoop:
                    {
                        _animationState.SetAnimation(0, CatCharacterAnimations.VictoryLoop, true);
                    }
                    break;
                case CatCharacterState.VictoryEnd:
                    {
                        _animationState.SetAnimation(0, CatCharacterAnimations.VictoryEnd, false);
                    }
                    break;
            }
        }
    }
}
