using System;
using System.Collections.Generic;

namespace Common.Tools.Signal.Impl
{
    /// <summary>
    /// Event with one argument. Listeners are called in the order they were added. A listener
    /// may add or remove listeners while Dispatch runs: one added then is first called by the next
    /// Dispatch, one removed then is not called any more.
    /// </summary>
    public class Signal<T>
    {
        private readonly List<Action<T>> _listeners = new List<Action<T>>();

        public void AddListener(Action<T> listener)
        {
            _listeners.Add(listener);
        }

        public void RemoveListener(Action<T> listener)
        {
            _listeners.Remove(listener);
        }

        public void RemoveAllListeners()
        {
            _listeners.Clear();
        }

        public void Dispatch(T arg)
        {
            Action<T>[] listeners = _listeners.ToArray();
            for (int i = 0; i < listeners.Length; i++)
            {
                if (_listeners.Contains(listeners[i]))
                {
                    listeners[i](arg);
                }
            }
        }
    }
}
