// Stand-in for the match-3 core (Modules.Game): a core event that listeners subscribe to.
using System;

namespace Modules.Game.Core.Context.Scope.Signals
{
    public class GameSignal
    {
        private Action _listeners;

        public void AddListener(Action listener)
        {
            _listeners += listener;
        }

        public void RemoveListener(Action listener)
        {
            _listeners -= listener;
        }

        /// <summary>
        /// Calls the listeners present when the dispatch starts; one added or removed by a listener
        /// takes effect from the next dispatch.
        /// </summary>
        public void Dispatch()
        {
            Action listeners = _listeners;
            if (listeners != null)
            {
                listeners();
            }
        }
    }
}
