/*
 * Base for the app's scopes: stores the AppContext, exposes the initialized flag and lets a
 * subclass raise Initialized through OnInitialized; the base Initialize and Release do nothing.
 */
using System;

namespace Modules.App.Context.Scope.Base
{
    public abstract class AppScopeBase
    {
        protected bool _isInitialized;
        protected AppContext _appContext;

        public event Action Initialized;

        public bool IsInitialized => _isInitialized;
        
        protected AppScopeBase(AppContext appContext)
        {
            _appContext = appContext;
        }
        
        public virtual void Initialize()
        {
        }

        public virtual void Release()
        {
        }

        protected virtual void OnInitialized()
        {
            Initialized?.Invoke();
        }
    }
}
