using System;
using System.Collections;
using Modules.App.Models;
using Modules.App.Services.Base;
using UnityEngine;

namespace Modules.App.Services.Connection
{
    /// <summary>
    /// Tells whether the game server answers, by pinging it, and keeps the answer in
    /// ConnectionModel. ConnectionStateChangedSignal is dispatched only when the state changes, so
    /// listeners waiting for a reconnect see one true after a false.
    /// </summary>
    public class ConnectionService : MonoServiceBase
    {
        /// <summary>
        /// Seconds between two checks of the periodic check.
        /// </summary>
        private const float CheckInterval = 5f;
        /// <summary>
        /// The code NetworkService gives when the request itself failed; any other code is an
        /// error the server answered with, so the server is there.
        /// </summary>
        private const int TransportErrorCode = 1;

        private Coroutine _checkCoroutine;

        
//-----------------------------------------------------------------
//                      Public Methods
//----------------------------------------------------------------- 
        #region Public Methods
        
        public ConnectionService()
        {
        }

        public override void Release()
        {
            StopCheckInternetConnection();
            
            base.Release();
        }

        /// <summary>
        /// Pings the server and calls one of the two callbacks a frame or more later, after the
        /// state has been set. A null callback is skipped.
        /// </summary>
        public void CheckConnection(Action onConnected, Action onNoConnection)
        {
            CheckServer(isConnected =>
            {
                if (isConnected)
                {
                    if (onConnected != null)
                        onConnected();
                }
                else
                {
                    if (onNoConnection != null)
                        onNoConnection();
                }
            });
        }

        public void SetConnectionState(bool isConnected)
        {
            ConnectionModel connectionModel = _appInject.ConnectionModel;
            connectionModel.LastConnected = connectionModel.IsConnected;
            connectionModel.IsConnected = isConnected;
            connectionModel.LastCheck = DateTime.UtcNow.Ticks / TimeSpan.TicksPerMillisecond;

            if (connectionModel.LastConnected != isConnected)
            {
                _appInject.ConnectionStateChangedSignal.Dispatch(isConnected);
            }
        }

        /// <summary>
        /// Checks the server every CheckInterval seconds until Release. A second call restarts the
        /// checks rather than adding another loop.
        /// </summary>
        public void StartCheckInternetConnection()
        {
            StopCheckInternetConnection();
            _checkCoroutine = StartCoroutine(CheckInternetConnection());
        }
        
        #endregion
       
//-----------------------------------------------------------------
//                      Private Methods
//----------------------------------------------------------------- 	
        #region Private Methods

        private void StopCheckInternetConnection()
        {
            if (_checkCoroutine != null)
            {
                StopCoroutine(_checkCoroutine);
                _checkCoroutine = null;
            }
        }

        private IEnumerator CheckInternetConnection()
        {
            while (true)
            {
                CheckServer(null);
                yield return new WaitForSeconds(CheckInterval);
            }
        }

        private void CheckServer(Action<bool> onChecked)
        {
            _appInject.ServerCommands.PingServer(
                timeFromServer => ServerChecked(true, onChecked),
                errorCode => ServerChecked(errorCode != TransportErrorCode, onChecked));
        }

        private void ServerChecked(bool isConnected, Action<bool> onChecked)
        {
            // A reply arriving after Release finds no context and is dropped.
            if (_appInject == null)
                return;

            SetConnectionState(isConnected);

            if (onChecked != null)
                onChecked(isConnected);
        }
        
        #endregion
    }
}
