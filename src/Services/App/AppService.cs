/*
 * Loads and unloads the lobby scene additively as coroutines, telling the caller through optional
 * callbacks once each operation is done. The caller must run the returned enumerators as
 * coroutines for any of it to happen.
 */
using System;
using System.Collections;
using Modules.App.Controller.Lobby;
using Modules.App.Models.Types.Const;
using Modules.App.Services.Analytics;
using Modules.App.Services.Base;
using Modules.App.Services.State;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Modules.App.Services.App
{
    public class AppService : ServiceBase
    {
        public AppService()
        {
        }

        public void UnloadUnusedAssets()
        {
            Resources.UnloadUnusedAssets();
        }

        /// <summary>
        /// Polls the async load once per frame until it finishes. Only then is the LobbyController
        /// looked up, so the callback receives the scene's controller, or null if none is found.
        /// </summary>
        public IEnumerator LoadLobby(Action<LobbyController> loadedCallback = null)
        {
            AsyncOperation operation = SceneManager.LoadSceneAsync(AppScenes.Lobby, LoadSceneMode.Additive);
            while (!operation.isDone)
            {
                yield return null;
            }

            LobbyController controller = UnityEngine.Object.FindObjectOfType<LobbyController>();
            if (loadedCallback != null)
            {
                loadedCallback(controller);
            }
        }
        
        /// <summary>
        /// Waits one frame after the unload call before invoking the callback.
        /// </summary>
        public IEnumerator UnloadLobby(Action unloadedCallback = null)
        {
            SceneManager.UnloadScene(AppScenes.Lobby);
            yield return null;
            if (unloadedCallback != null)
            {
                unloadedCallback();
            }
        }
        
    }
}
