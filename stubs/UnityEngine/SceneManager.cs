// Stand-in for UnityEngine.SceneManagement: scenes are built by code that the player registers
// for each scene name (there are no scene files), then their serialized references are filled
// as a scene file would have them.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single = 0,
        Additive = 1
    }

    public static class SceneManager
    {
        private static readonly Dictionary<string, Action> _builders = new Dictionary<string, Action>();
        private static readonly List<string> _loaded = new List<string>();
        private static readonly List<PendingLoad> _pending = new List<PendingLoad>();
        private static string _building;
        private static string _active;
        private static readonly HashSet<GameObject> _filledChildren = new HashSet<GameObject>();

        /// <summary>
        /// The build code of a scene: it creates the scene's GameObjects and components.
        /// </summary>
        public static void RegisterBuilder(string sceneName, Action build)
        {
            _builders[sceneName] = build;
        }

        public static void LoadScene(string sceneName)
        {
            LoadScene(sceneName, LoadSceneMode.Single);
        }

        /// <summary>
        /// Single mode first destroys the objects of every loaded scene.
        /// </summary>
        public static void LoadScene(string sceneName, LoadSceneMode mode)
        {
            if (!HasBuilder(sceneName))
            {
                return;
            }
            if (mode == LoadSceneMode.Single)
            {
                foreach (var gameObject in Engine.GameObjects.ToArray())
                {
                    if (!gameObject._destroyed && gameObject.transform.parent == null && gameObject._scene != DontDestroyOnLoadScene)
                    {
                        Engine.DestroyNow(gameObject);
                    }
                }
                _loaded.Clear();
                _active = sceneName;
            }
            else if (_active == null)
            {
                _active = sceneName;
            }
            // Builds the scene within this call, so its objects exist when LoadScene returns.
            // Unity's LoadScene loads the scene only in the next frame, and the old scene's
            // objects go then as well, not at once as above.
            Build(sceneName);
        }

        /// <summary>
        /// The scene is built at the start of the next frame; the operation is done from then on.
        /// </summary>
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            if (!HasBuilder(sceneName))
            {
                return null;
            }
            var operation = new AsyncOperation();
            _pending.Add(new PendingLoad { SceneName = sceneName, Mode = mode, Operation = operation });
            return operation;
        }

        /// <summary>
        /// Destroys the scene's objects at once.
        /// </summary>
        public static bool UnloadScene(string sceneName)
        {
            if (!_loaded.Contains(sceneName))
            {
                return false;
            }
            foreach (var gameObject in Engine.GameObjects.ToArray())
            {
                if (!gameObject._destroyed && gameObject._scene == sceneName && gameObject.transform.parent == null)
                {
                    Engine.DestroyNow(gameObject);
                }
            }
            _loaded.RemoveAll(name => name == sceneName);
            if (_active == sceneName)
            {
                _active = _loaded.Count > 0 ? _loaded[0] : null;
            }
            return true;
        }

        #region Engine side

        private sealed class PendingLoad
        {
            public string SceneName;
            public LoadSceneMode Mode;
            public AsyncOperation Operation;
        }

        internal const string DontDestroyOnLoadScene = "DontDestroyOnLoad";

        internal static string SceneForNewObjects
        {
            get { return _building ?? _active; }
        }

        internal static void BuildPending()
        {
            var pending = _pending.ToArray();
            _pending.Clear();
            foreach (var load in pending)
            {
                LoadScene(load.SceneName, load.Mode);
                load.Operation.isDone = true;
            }
        }

        internal static void Forget()
        {
            _loaded.Clear();
            _pending.Clear();
            _building = null;
            _active = null;
            _filledChildren.Clear();
        }

        private static bool HasBuilder(string sceneName)
        {
            if (_builders.ContainsKey(sceneName))
            {
                return true;
            }
            Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has no builder (SceneManager.RegisterBuilder).");
            return false;
        }

        /// <summary>
        /// Runs the builder, fills the references, then sends Awake and OnEnable to the scene's
        /// active scripts.
        /// </summary>
        private static void Build(string sceneName)
        {
            _loaded.Add(sceneName);
            var previous = _building;
            _building = sceneName;
            Engine.BeginDefer();
            try
            {
                _builders[sceneName]();
                // Unity fills nothing at load: a serialized reference left unset in the scene file
                // stays null. Here the unset UnityEngine.Object fields of the scene's project
                // components get values, and unset arrays get the matches found. Scripts can then
                // see objects where Unity would give null or an empty array.
                FillReferences(sceneName);
            }
            finally
            {
                _building = previous;
                Engine.EndDefer(SceneRoots(sceneName));
            }
        }

        private static List<GameObject> SceneRoots(string sceneName)
        {
            var roots = new List<GameObject>();
            foreach (var gameObject in Engine.GameObjects)
            {
                if (!gameObject._destroyed && gameObject._scene == sceneName && gameObject.transform.parent == null)
                {
                    roots.Add(gameObject);
                }
            }
            return roots;
        }

        #endregion

        #region References

        /// <summary>
        /// Every unset serialized field of a UnityEngine.Object type, on every component of the
        /// scene (and on the components this adds): a project type already in the scene is used,
        /// else a child GameObject named after the field gets a new one; arrays of a project type
        /// take all of that type in the scene, arrays of a Unity component type the owner's
        /// children of that type.
        /// </summary>
        private static void FillReferences(string sceneName)
        {
            var queue = new List<Component>();
            foreach (var root in SceneRoots(sceneName))
            {
                queue.AddRange(root.GetComponentsInChildren(typeof(Component), true));
            }
            for (var i = 0; i < queue.Count; i++)
            {
                var owner = queue[i];
                if (IsUnityType(owner.GetType()))
                {
                    continue;
                }
                for (var type = owner.GetType(); type != null && type != typeof(MonoBehaviour) && type != typeof(Behaviour) && type != typeof(Component); type = type.BaseType)
                {
                    foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (Engine.IsSerialized(field))
                        {
                            FillField(owner, field, sceneName, queue);
                        }
                    }
                }
            }
        }

        private static void FillField(Component owner, FieldInfo field, string sceneName, List<Component> queue)
        {
            var fieldType = field.FieldType;
            if (fieldType.IsArray && typeof(Object).IsAssignableFrom(fieldType.GetElementType()))
            {
                if (field.GetValue(owner) != null)
                {
                    return;
                }
                var elementType = fieldType.GetElementType();
                List<Component> found;
                if (!typeof(Component).IsAssignableFrom(elementType))
                {
                    found = new List<Component>();
                }
                else if (IsUnityType(elementType))
                {
                    found = owner.gameObject.GetComponentsInChildren(elementType, true);
                }
                else
                {
                    found = FindInScene(elementType, sceneName);
                }
                var array = Array.CreateInstance(elementType, found.Count);
                for (var i = 0; i < found.Count; i++)
                {
                    array.SetValue(found[i], i);
                }
                field.SetValue(owner, array);
                return;
            }
            if (!typeof(Object).IsAssignableFrom(fieldType) || (Object)field.GetValue(owner) != null)
            {
                return;
            }
            if (fieldType == typeof(Object) || fieldType == typeof(Component) || fieldType == typeof(Behaviour) || fieldType == typeof(MonoBehaviour))
            {
                return;
            }
            if (typeof(Component).IsAssignableFrom(fieldType) && !IsUnityType(fieldType))
            {
                var existing = FindInScene(fieldType, sceneName).FindAll(component => !IsFilledChild(component.transform));
                if (existing.Count > 0)
                {
                    field.SetValue(owner, existing[0]);
                    return;
                }
            }
            if (fieldType.IsAbstract || fieldType.IsInterface)
            {
                return;
            }
            var fieldName = FieldName(field);
            if (fieldType == typeof(GameObject))
            {
                field.SetValue(owner, NewChild(owner, fieldName));
            }
            else if (fieldType == typeof(Transform))
            {
                field.SetValue(owner, NewChild(owner, fieldName).transform);
            }
            else if (typeof(Component).IsAssignableFrom(fieldType))
            {
                var component = NewChild(owner, fieldName).AddComponent(fieldType);
                queue.Add(component);
                field.SetValue(owner, component);
            }
            else if (fieldType.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
            {
                var asset = (Object)Activator.CreateInstance(fieldType, true);
                asset.name = fieldName;
                field.SetValue(owner, asset);
            }
        }

        /// <summary>
        /// What is filled in for one owner's field is its own, as the parts of a prefab are: no
        /// other owner's field gets it.
        /// </summary>
        private static bool IsFilledChild(Transform transform)
        {
            for (; transform != null; transform = transform.parent)
            {
                if (_filledChildren.Contains(transform.gameObject))
                {
                    return true;
                }
            }
            return false;
        }

        private static GameObject NewChild(Component owner, string name)
        {
            var child = new GameObject(name);
            _filledChildren.Add(child);
            child.transform.parent = owner.transform;
            return child;
        }

        private static List<Component> FindInScene(Type type, string sceneName)
        {
            var found = new List<Component>();
            foreach (var root in SceneRoots(sceneName))
            {
                found.AddRange(root.GetComponentsInChildren(type, true));
            }
            return found;
        }

        /// <summary>
        /// The name Unity shows: a [field: SerializeField] backing field goes by its property.
        /// </summary>
        private static string FieldName(FieldInfo field)
        {
            var name = field.Name;
            if (name.StartsWith("<") && name.EndsWith(">k__BackingField"))
            {
                return name.Substring(1, name.IndexOf('>') - 1);
            }
            return name;
        }

        private static bool IsUnityType(Type type)
        {
            var ns = type.Namespace;
            return ns != null && (ns == "UnityEngine" || ns.StartsWith("UnityEngine.") || ns == "TMPro");
        }

        #endregion
    }
}
