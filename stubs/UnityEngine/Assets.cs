// Stand-in for Unity's asset types: TextAsset, AudioClip and ScriptableObject.
using System;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    public sealed class AudioClip : Object
    {
        internal AudioClip()
        {
        }
    }

    /// <summary>
    /// A data object that lives outside scenes (an asset).
    /// </summary>
    public class ScriptableObject : Object
    {
        public static ScriptableObject CreateInstance(Type type)
        {
            var instance = (ScriptableObject)Activator.CreateInstance(type, true);
            instance.name = string.Empty;
            return instance;
        }
    }
}
