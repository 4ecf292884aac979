// Stand-in for the match-3 core (Modules.Game): a core event that listeners subscribe to.
using System;

namespace Modules.Game.Core.Context.Scope.Signals
{
    public class GameSignal<T1, T2, T3, T4>
    {
        private Action<T1, T2, T3, T4> _listeners;

        public void AddListener(Action<T1, T2, T3, T4> listener)
        {
            _listeners += listener;
        }

        public void RemoveListener(Action<T1, T2, T3, T4> listener)
        {
            _listeners -= listener;
        }

        /// <summary>
        /// Calls the listeners present when the dispatch starts; one added or removed by a listener
        /// takes effect from the next dispatch.
        /// </summary>
        public void Dispatch(T1 arg1, T2 arg2, T3 arg3, T4 arg4)
        {
            Action<T1, T2, T3, T4> listeners = _listeners;
            if (listeners != null)
            {
                listeners(arg1, arg2, arg3, arg4);
            }
        }
    }
}
