/*
 * Base for MonoBehaviour services: Initialize fetches the AppContext singleton and keeps its
 * AppContextInject for subclasses, and Release clears both references. Subclasses overriding
 * Initialize or Release must call the base version, or _appInject stays null or stays set.
 */
using Common.Tools.Singleton;
using Modules.App.Context;
using Modules.App.Context.Inject;
using UnityEngine;

namespace Modules.App.Services.Base
{
    public class MonoServiceBase : MonoBehaviour
    {
        protected AppContext _appContext;
        protected AppContextInject _appInject;

        
//-----------------------------------------------------------------
//                      Public Methods
//----------------------------------------------------------------- 
        #region Public Methods
        
        public MonoServiceBase()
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
        
        #endregion
       
//-----------------------------------------------------------------
//                      Private Methods
//----------------------------------------------------------------- 	
        #region Private Methods
        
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
        
        #endregion
    }
}
