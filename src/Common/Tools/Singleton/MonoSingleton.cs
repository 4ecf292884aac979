using UnityEngine;

namespace Common.Tools.Singleton
{
    /// <summary>
    /// Gives access to the one T placed in a scene. Instance looks the component up on first use
    /// and again once the found one is destroyed; it is null while no T exists.
    /// </summary>
    public class MonoSingleton<T> : MonoBehaviour where T : MonoBehaviour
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

                return _instance;
            }
        }
    }
}
