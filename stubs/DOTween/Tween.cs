// Stands in for DOTween's DG.Tweening.Tween (the plug-in is not here): a tween plays as soon as it is created
// (DOTween's default autoplay) and advances once a frame on UnityEngine.Engine.FrameUpdated by Time.deltaTime,
// with DOTween's default ease (OutQuad), until it completes; it is dropped without callbacks when its target is destroyed.
using System;
using System.Collections.Generic;

using UnityEngine;

namespace DG.Tweening
{
    public abstract class Tween
    {
        #region Fields

        private static readonly List<Tween> _activeTweens = new List<Tween>();

        private readonly Component _target;
        private readonly float _duration;

        private float _elapsed;
        private bool _isPlaying;

        internal TweenCallback onComplete;
        internal TweenCallback<int> onWaypointChange;

        #endregion

        protected Tween(Component target, float duration)
        {
            _target = target;
            _duration = duration;
            _isPlaying = true;

            _activeTweens.Add(this);
            Engine.FrameUpdated += Engine_FrameUpdated;
        }

        /// <summary>
        /// Starts the paused tweens of the target; gives how many were started.
        /// </summary>
        internal static int Play(Component target)
        {
            int played = 0;
            foreach (Tween tween in _activeTweens)
            {
                if (tween._target == target && !tween._isPlaying)
                {
                    tween._isPlaying = true;
                    played++;
                }
            }
            return played;
        }

        /// <summary>
        /// Moves the target to the given point of the tween, 0 at the start and 1 at the end.
        /// </summary>
        protected abstract void Apply(float position);

        private void Engine_FrameUpdated()
        {
            if (_target == null)
            {
                Kill();
                return;
            }
            if (!_isPlaying)
            {
                return;
            }

            _elapsed = Math.Min(_elapsed + Time.deltaTime, _duration);
            float position = _duration > 0f ? _elapsed / _duration : 1f;
            Apply(1f - (1f - position) * (1f - position));

            if (_elapsed >= _duration)
            {
                Kill();
                if (onComplete != null)
                {
                    onComplete();
                }
            }
        }

        private void Kill()
        {
            _activeTweens.Remove(this);
            Engine.FrameUpdated -= Engine_FrameUpdated;
        }
    }
}
