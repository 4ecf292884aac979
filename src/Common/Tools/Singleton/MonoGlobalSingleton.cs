using UnityEngine;

namespace Common.Tools.Singleton
{
    /// <summary>
    /// Like MonoSingleton, but a T that no scene holds is created on first use, on its own
    /// GameObject named after the type that is kept across scene loads.
    /// </summary>
    public class MonoGlobalSingleton<T> : MonoBehaviour where T : MonoBehaviour
    {
        private static T _instance;

        public static T Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = FindObjectOfType<T>();
                }

                if (_instance == null)
                {
                    GameObject instanceObject = new GameObject(typeof(T).Name);
                    DontDestroyOnLoad(instanceObject);
                    _instance = instanceObject.AddComponent<T>();
                }

                return _instance;
            }
        }
    }
}
