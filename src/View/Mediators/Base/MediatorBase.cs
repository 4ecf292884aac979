/*
 * Base for MonoBehaviour mediators that tie the UIViewBase on their own GameObject to the app
 * context. Initialize fetches the view, caches the context and its injection container, then calls
 * Activation; Release reverses these steps. Subclasses override Activation and Deactivation.
 */
using Modules.App.Context;
using Modules.App.Context.Inject;
using Modules.App.View.UI.Base;
using UnityEngine;

namespace Modules.App.View.Mediators.Base
{
    public abstract class MediatorBase : MonoBehaviour
    {
        protected UIViewBase _view;

        protected AppContext _appContext;
        protected AppContextInject _appInject;

        public virtual void Initialize()
        {
            _view = GetComponent<UIViewBase>();
            InitializeInjection();
            Activation();
        }

        public virtual void Release()
        {
            // Deactivation runs before the references are cleared, so overrides can still use
            // _appInject and _view.
            Deactivation();
            ReleaseInjection();
            _view = null;
        }

        protected virtual void Activation()
        {
        }

        protected virtual void Deactivation()
        {
        }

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
