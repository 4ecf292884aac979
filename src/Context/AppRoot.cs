/*
 * Bootstraps the app from the GameObject that carries AppContext. Awake caps the frame rate and
 * subscribes to the context's Initialized event, and Start marks the app as started and enables
 * auto-start. InitializeContext does nothing until Start has run, then hands the settings to the
 * context. When the context reports initialized, TryStartContext runs the starting callback,
 * starts the context, then runs the started callback. Release, also called from OnDestroy, drops
 * the callbacks and releases the context.
 */
using Common.Utils;
using Modules.App.Data.Settings;
using UnityEngine;

namespace Modules.App.Context
{
    public class AppRoot : MonoBehaviour
    {
        private AppContext _appContext;

        private bool _isAppStarted;
        private bool _isContextInitialized;
        private bool _isContextAutoStart;

        private System.Action _contextStartingCallback;
        private System.Action _contextStartedCallback;

        public void SetContextStarting(System.Action contextStartingCallback)
        {
            _contextStartingCallback = contextStartingCallback;
        }

        public void SetContextStarted(System.Action contextStartedCallback)
        {
            _contextStartedCallback = contextStartedCallback;
        }

        private void Awake()
        {
            Application.targetFrameRate = 60;
            // AppContext must be on this GameObject; if it is not, the next line throws a
            // NullReferenceException.
            _appContext = GetComponent<AppContext>();
            _appContext.Initialized += AppContext_Initialized;
        }

        private void Start()
        {
            _isContextAutoStart = true;
            _isAppStarted = true;
        }
        
        private void OnDestroy()
        {
            Release();
        }

        public void InitializeContext(AppSettings appSettings)
        {
            // A call made before Start, for example from another object's Awake, is dropped rather
            // than queued, so the settings must be passed again later.
            if (!_isAppStarted)
            {
                return;
            }

            _appContext.Initialize(this, appSettings);
        }

        public void Release()
        {
            StopAllCoroutines();

            _contextStartingCallback = null;
            _contextStartedCallback = null;

            if (_appContext != null)
            {
                _appContext.Initialized -= AppContext_Initialized;
                _appContext.Release();
            }
            _appContext = null;
            
            _isAppStarted = false;
            _isContextInitialized = false;
        }

        private void TryStartContext()
        {
            // The context starts only when Start has run and the context has reported initialized.
            if (!_isAppStarted || !_isContextInitialized)
            {
                return;
            }
            
            // Callbacks are read at this moment, so a callback must be set before initialization
            // finishes to be called.
            OnContextStarting();

            _appContext.StartContext();

            OnContextStarted();
        }

        private void AppContext_Initialized()
        {
            _isContextInitialized = true;
            if (_isContextAutoStart)
            {
                TryStartContext();
            }
        }

        private void OnContextStarting()
        {
            if (_contextStartingCallback != null)
            {
                _contextStartingCallback();
            }
        }

        private void OnContextStarted()
        {
            if (_contextStartedCallback != null)
            {
                _contextStartedCallback();
            }
        }
    }
}
