// Stand-in for UnityEngine.AndroidJavaClass and UnityEngine.AndroidJavaObject, the bridge to
// Java: it answers as an Android device that has the Viber app installed, unless told it has not.
namespace UnityEngine
{
    public class AndroidJavaObject
    {
        /// <summary>
        /// Whether the device has the Viber app; the player's --no-viber option clears it.
        /// </summary>
        public static bool HasViber = true;

        private readonly string _className;

        internal AndroidJavaObject(string className)
        {
            _className = className;
        }

        /// <summary>
        /// A static field holding a Java object (e.g. UnityPlayer.currentActivity).
        /// </summary>
        public T GetStatic<T>(string fieldName)
        {
            if (typeof(T) == typeof(AndroidJavaObject))
            {
                return (T)(object)new AndroidJavaObject(_className + "." + fieldName);
            }
            return default(T);
        }

        /// <summary>
        /// The device's answer to a static Java call: to a boolean question such as
        /// MainActivity.hasClientViber(activity), whether Viber is installed.
        /// </summary>
        public T CallStatic<T>(string methodName, params object[] args)
        {
            if (typeof(T) == typeof(bool))
            {
                return (T)(object)HasViber;
            }
            return default(T);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }
    }
}
