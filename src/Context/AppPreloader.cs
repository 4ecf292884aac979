using System.Collections;
using Modules.App.Data.Settings;
using Modules.App.Data.Settings.Environment;
using Modules.App.Models.Types.Const;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Modules.App.Context
{
    /// <summary>
    /// Held by the Preloader scene: loads the App scene, then starts the context with the build
    /// environment read from Resources once AppRoot's Start has run.
    /// </summary>
    public class AppPreloader : MonoBehaviour
    {
        public const string BuildEnvironmentResource = "BuildEnvironment";

        private IEnumerator Start()
        {
            yield return SceneManager.LoadSceneAsync(AppScenes.App, LoadSceneMode.Additive);
            // AppRoot refuses InitializeContext until its Start has run, which happens in the next
            // frame.
            yield return null;

            AppSettings appSettings = new AppSettings
            {
                BuildEnvironment = Resources.Load<BuildEnvironment>(BuildEnvironmentResource)
            };
            FindObjectOfType<AppRoot>().InitializeContext(appSettings);
        }
    }
}
