using System;
using Modules.App.Services.Base;

namespace Modules.App.Services.CrashHandler
{
    /// <summary>
    /// Sends the exceptions nothing caught to the server's fail log, between Initialize and
    /// Release.
    /// </summary>
    public class CrashHandlerService : MonoServiceBase
    {
        
//-----------------------------------------------------------------
//                      Public Methods
//----------------------------------------------------------------- 
        #region Public Methods
        
        public CrashHandlerService()
        {
        }

        public override void Initialize()
        {
            base.Initialize();

            AppDomain.CurrentDomain.UnhandledException += AppDomain_UnhandledException;
        }

        public override void Release()
        {
            AppDomain.CurrentDomain.UnhandledException -= AppDomain_UnhandledException;

            base.Release();
        }
        
        #endregion
       
//-----------------------------------------------------------------
//                      Private Methods
//----------------------------------------------------------------- 	
        #region Private Methods

        /// <summary>
        /// The class and method are those that threw.
        /// </summary>
        private void AppDomain_UnhandledException(object sender, UnhandledExceptionEventArgs args)
        {
            Exception exception = (Exception)args.ExceptionObject;
            _appInject.LogCommands.RemoteFailLog(exception.ToString(),
                exception.TargetSite.DeclaringType.Name,
                exception.TargetSite.Name);
        }
        
        #endregion
    }
}
