/*
 * Runs a fixed activation and deactivation order for screen states. Activate records the previous
 * state, fetches the app context, runs Setup, enables the object and then calls Activation.
 * Deactivate runs the same steps in reverse: Deactivation, disabling, Clear, and finally dropping
 * the context references. Setup, Clear and both hooks therefore always see _appInject set, while
 * it is null between activations.
 */
using Common.Tools.Behaviour;
using Modules.App.Context;
using Modules.App.Context.Inject;
using Modules.App.Services.State.Types;
using UnityEngine;

namespace Modules.App.Controller.States.Base
{
    public abstract class StateBase : CachedBehaviour
    {
        protected AppContext _appContext;
        protected AppContextInject _appInject;
        protected StateBase _previousState;

        public abstract StateType StateType { get; }
        public StateBase PreviousState { get { return _previousState; } }

        protected StateBase() : base() { }

        public virtual void Activate(StateBase fromState)
        {
            _previousState = fromState;

            InitializeInjection();

            Setup();
            SetActive(true);
            Activation();
        }

        public virtual void Deactivate(StateBase toState)
        {
            Deactivation(toState);
            SetActive(false);
            Clear();

            ReleaseInjection();
        }

        public virtual void SetActive(bool isActive)
        {
            gameObject.SetActive(isActive);
        }

        protected virtual void Setup() { }
        protected virtual void Activation() { }

        protected virtual void Clear() { }
        protected virtual void Deactivation(StateBase toState) { }

        private void InitializeInjection()
        {
            _appContext = AppContext.Instance;
            _appInject = _appContext.AppContextInject;
        }

        private void ReleaseInjection()
        {
            _appInject = null;
            _appContext = null;
        }
    }
}
