// Stand-in for the match-3 core (Modules.Game): a core event that listeners subscribe to.
using System;

namespace Modules.Game.Core.Context.Scope.Signals
{
    public class GameSignal<T1>
    {
        private Action<T1> _listeners;

        public void AddListener(Action<T1> listener)
        {
            _listeners += listener;
        }

        public void RemoveListener(Action<T1> listener)
        {
            _listeners -= listener;
        }

        /// <summary>
        /// Calls the listeners present when the dispatch starts; one added or removed by a listener
        /// takes effect from the next dispatch.
        /// </summary>
        public void Dispatch(T1 arg1)
        {
            Action<T1> listeners = _listeners;
            if (listeners != null)
            {
                listeners(arg1);
            }
        }
    }
}
