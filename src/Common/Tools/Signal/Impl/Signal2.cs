using System;
using System.Collections.Generic;

namespace Common.Tools.Signal.Impl
{
    /// <summary>
    /// Event with two arguments. Listeners are called in the order they were added. A listener
    /// may add or remove listeners while Dispatch runs: one added then is first called by the next
    /// Dispatch, one removed then is not called any more.
    /// </summary>
    public class Signal<T1, T2>
    {
        private readonly List<Action<T1, T2>> _listeners = new List<Action<T1, T2>>();

        public void AddListener(Action<T1, T2> listener)
        {
            _listeners.Add(listener);
        }

        public void RemoveListener(Action<T1, T2> listener)
        {
            _listeners.Remove(listener);
        }

        public void RemoveAllListeners()
        {
            _listeners.Clear();
        }

        public void Dispatch(T1 arg1, T2 arg2)
        {
            Action<T1, T2>[] listeners = _listeners.ToArray();
            for (int i = 0; i < listeners.Length; i++)
            {
                if (_listeners.Contains(listeners[i]))
                {
                    listeners[i](arg1, arg2);
                }
            }
        }
    }
}
