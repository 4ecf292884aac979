using System;
using System.Collections.Generic;

namespace Common.Tools.Signal.Impl
{
    /// <summary>
    /// Event without arguments. Listeners are called in the order they were added. A listener
    /// may add or remove listeners while Dispatch runs: one added then is first called by the next
    /// Dispatch, one removed then is not called any more.
    /// </summary>
    public class Signal
    {
        private readonly List<Action> _listeners = new List<Action>();

        public void AddListener(Action listener)
        {
            _listeners.Add(listener);
        }

        public void RemoveListener(Action listener)
        {
            _listeners.Remove(listener);
        }

        public void RemoveAllListeners()
        {
            _listeners.Clear();
        }

        public void Dispatch()
        {
            Action[] listeners = _listeners.ToArray();
            for (int i = 0; i < listeners.Length; i++)
            {
                if (_listeners.Contains(listeners[i]))
                {
                    listeners[i]();
                }
            }
        }
    }
}
