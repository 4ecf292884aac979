using Modules.App.Services.Base;
using UnityEngine;

namespace Modules.App.Services.Resource.Prefabs
{
    /// <summary>
    /// Gives the app's prefabs by name (the AppPrefabs names) from the Resources folder; the
    /// caller instantiates them.
    /// </summary>
    public class PrefabProvider : MonoServiceBase
    {
        private const string PrefabsPath = "Prefabs/";

        public GameObject Get(string prefabName)
        {
            return Resources.Load<GameObject>(PrefabsPath + prefabName);
        }
    }
}
