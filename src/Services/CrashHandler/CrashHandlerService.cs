using Modules.App.Services.Base;
using UnityEngine;

namespace Modules.App.Services.CrashHandler
{
    /// <summary>
    /// Sends the exceptions nothing caught (the engine logs them) to the server's fail log, between
    /// Initialize and Release.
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

            Application.logMessageReceived += Application_LogMessageReceived;
        }

        public override void Release()
        {
            Application.logMessageReceived -= Application_LogMessageReceived;

            base.Release();
        }
        
        #endregion
       
//-----------------------------------------------------------------
//                      Private Methods
//----------------------------------------------------------------- 	
        #region Private Methods

        /// <summary>
        /// The class and method are those that threw: the top frame of the stack trace,
        /// "Namespace.Class.Method (...) ...".
        /// </summary>
        private void Application_LogMessageReceived(string condition, string stackTrace, LogType type)
        {
            if (type != LogType.Exception)
            {
                return;
            }
            string frame = stackTrace.Trim().Split('\n')[0].Trim();
            frame = frame.StartsWith("at ") ? frame.Substring(3) : frame;
            string[] names = frame.Split('(')[0].Trim().Split('.');
            string logClass = names.Length > 1 ? names[names.Length - 2] : string.Empty;
            _appInject.LogCommands.RemoteFailLog(condition + "\n" + stackTrace, logClass, names[names.Length - 1]);
        }
        
        #endregion
    }
}
