/*
 * Base for command classes: Initialize fetches the AppContext singleton and its injection
 * container, which subclasses use through _appInject, and Release sets both references to null.
 */
using Modules.App.Context;
using Modules.App.Context.Inject;

using Common.Tools.Singleton;

namespace Modules.App.Controller.Commands.Base
{
    public abstract class CommandsBase
    {
        protected AppContext _appContext;
        protected AppContextInject _appInject;

        protected CommandsBase()
        {
        }

        public virtual void Initialize()
        {
            InitializeInjection();
        }

        public virtual void Release()
        {
            ReleaseInjection();
        }


        /// <summary>
        /// Must run before any subclass reads _appInject, which is null until then.
        /// </summary>
        private void InitializeInjection()
        {
            _appContext = MonoSingleton<AppContext>.Instance;
            _appInject = _appContext.AppContextInject;
        }

        private void ReleaseInjection()
        {
            _appInject = null;
            _appContext = null;
        }
    }
}
