// Stand-in for Unity's coroutine types: Coroutine, YieldInstruction, WaitForSeconds,
// WaitForEndOfFrame and AsyncOperation.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float _seconds;

        public WaitForSeconds(float seconds)
        {
            _seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    /// <summary>
    /// A scene load in progress; done once the scene is built.
    /// </summary>
    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
    }

    /// <summary>
    /// A running routine: a stack of enumerators (nested ones on top) and what it waits for.
    /// </summary>
    public sealed class Coroutine : YieldInstruction
    {
        private readonly Stack<IEnumerator> _routines = new Stack<IEnumerator>();
        private object _waitingFor;
        private int _waitFrame;
        private int _waitEndOfFrame;
        private float _resumeTime;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Owner = owner;
            _routines.Push(routine);
        }

        internal MonoBehaviour Owner { get; private set; }

        internal bool IsDone { get; private set; }

        internal IEnumerator Top
        {
            get { return _routines.Peek(); }
        }

        internal void Push(IEnumerator routine)
        {
            _routines.Push(routine);
        }

        internal void Pop()
        {
            _routines.Pop();
            if (_routines.Count == 0)
            {
                IsDone = true;
            }
        }

        internal void Stop()
        {
            IsDone = true;
        }

        internal void Wait(object yielded)
        {
            _waitingFor = yielded;
            _waitFrame = Engine.FrameCount;
            _waitEndOfFrame = Engine.EndOfFrameCount;
            var waitForSeconds = yielded as WaitForSeconds;
            if (waitForSeconds != null)
            {
                // The delay is counted on the real-clock frame time, with no time scale, while
                // Unity's WaitForSeconds waits in scaled game time and so stretches or stops with
                // Time.timeScale.
                _resumeTime = Engine.FrameTime + waitForSeconds._seconds;
            }
        }

        /// <summary>
        /// Whether the routine goes on in this frame's coroutine pass (never in the frame it
        /// yielded in).
        /// </summary>
        internal bool IsReady()
        {
            if (IsDone || _waitingFor is WaitForEndOfFrame)
            {
                return false;
            }
            var coroutine = _waitingFor as Coroutine;
            if (coroutine != null)
            {
                return coroutine.IsDone;
            }
            if (Engine.FrameCount <= _waitFrame)
            {
                return false;
            }
            var waitForSeconds = _waitingFor as WaitForSeconds;
            if (waitForSeconds != null)
            {
                return Engine.FrameTime >= _resumeTime;
            }
            var operation = _waitingFor as AsyncOperation;
            if (operation != null)
            {
                return operation.isDone;
            }
            var www = _waitingFor as WWW;
            if (www != null)
            {
                return www.isDone;
            }
            return true;
        }

        internal bool IsReadyAtEndOfFrame()
        {
            return !IsDone && _waitingFor is WaitForEndOfFrame && _waitEndOfFrame < Engine.EndOfFrameCount;
        }
    }
}
