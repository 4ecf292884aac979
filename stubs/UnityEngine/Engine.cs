// Stand-in for the Unity engine's player loop (no Unity type of this name exists): the world of
// objects, the lifecycle messages, the frame loop on the real clock, coroutines and destruction.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using System.Threading;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        private static readonly List<GameObject> _gameObjects = new List<GameObject>();
        private static readonly List<Component> _components = new List<Component>();
        private static readonly List<MonoBehaviour> _behaviours = new List<MonoBehaviour>();
        private static readonly List<Coroutine> _coroutines = new List<Coroutine>();
        private static readonly List<Object> _pendingDestroy = new List<Object>();
        private static readonly Dictionary<string, MethodInfo> _messages = new Dictionary<string, MethodInfo>();

        private static Stopwatch _clock = Stopwatch.StartNew();
        private static float _frameTime;
        private static float _deltaTime;
        private static int _frameCount;
        private static int _endOfFrameCount;
        private static int _deferDepth;

        /// <summary>
        /// Fires once per frame, after Update, for stand-ins that tick (tweens, animations).
        /// </summary>
        public static event Action FrameUpdated;

        #region Clock

        internal static float RealTime
        {
            get { return (float)_clock.Elapsed.TotalSeconds; }
        }

        internal static float FrameTime
        {
            get { return _frameTime; }
        }

        internal static float DeltaTime
        {
            get { return _deltaTime; }
        }

        internal static int FrameCount
        {
            get { return _frameCount; }
        }

        internal static int EndOfFrameCount
        {
            get { return _endOfFrameCount; }
        }

        #endregion

        #region Running

        /// <summary>
        /// Destroys every object, forgets loaded scenes, resets time and input.
        /// </summary>
        public static void Reset()
        {
            foreach (var gameObject in _gameObjects.ToArray())
            {
                if (!gameObject._destroyed && gameObject.transform.parent == null)
                {
                    DestroyNow(gameObject);
                }
            }
            _gameObjects.Clear();
            _components.Clear();
            _behaviours.Clear();
            _coroutines.Clear();
            _pendingDestroy.Clear();
            _deferDepth = 0;
            SceneManager.Forget();
            Resources.Forget();
            Input.Reset();
            Application.Forget();
            _clock = Stopwatch.StartNew();
            _frameTime = 0f;
            _deltaTime = 0f;
            _frameCount = 0;
            _endOfFrameCount = 0;
        }

        /// <summary>
        /// One frame: pending scene loads, Start, Update, FrameUpdated, coroutines, LateUpdate,
        /// end-of-frame coroutines, then the destroys requested during the frame.
        /// </summary>
        public static void Step()
        {
            var now = RealTime;
            // The gap between frames is taken on the real clock with no cap and no time scale,
            // whereas Unity clamps Time.deltaTime to Time.maximumDeltaTime and multiplies it by
            // Time.timeScale, so a slow frame or a paused process shows up here as one large
            // deltaTime.
            _deltaTime = now - _frameTime;
            _frameTime = now;
            _frameCount++;
            Input.BeginFrame();

            SceneManager.BuildPending();

            foreach (var behaviour in _behaviours.ToArray())
            {
                if (behaviour._enabledState && !behaviour._started && !behaviour._destroyed)
                {
                    behaviour._started = true;
                    var routine = Send(behaviour, "Start") as IEnumerator;
                    if (routine != null)
                    {
                        behaviour.StartCoroutine(routine);
                    }
                }
            }

            SendToStarted("Update");

            var frameUpdated = FrameUpdated;
            if (frameUpdated != null)
            {
                foreach (Action handler in frameUpdated.GetInvocationList())
                {
                    try
                    {
                        handler();
                    }
                    catch (Exception exception)
                    {
                        Debug.LogException(exception);
                    }
                }
            }

            foreach (var coroutine in _coroutines.ToArray())
            {
                if (coroutine.IsReady())
                {
                    Advance(coroutine);
                }
            }

            SendToStarted("LateUpdate");

            _endOfFrameCount++;
            foreach (var coroutine in _coroutines.ToArray())
            {
                if (coroutine.IsReadyAtEndOfFrame())
                {
                    Advance(coroutine);
                }
            }
            _coroutines.RemoveAll(coroutine => coroutine.IsDone);

            foreach (var obj in _pendingDestroy.ToArray())
            {
                DestroyNow(obj);
            }
            _pendingDestroy.Clear();
            Input.EndFrame();
        }

        /// <summary>
        /// Runs frames paced at the target frame rate (60 a second by default) on the real clock.
        /// </summary>
        public static void RunFor(float seconds)
        {
            var end = RealTime + seconds;
            do
            {
                PacedStep();
            }
            while (RealTime < end);
        }

        /// <summary>
        /// Runs paced frames until done() holds (true) or the time-out passes (false).
        /// </summary>
        public static bool RunUntil(Func<bool> done, float timeoutSeconds)
        {
            var end = RealTime + timeoutSeconds;
            while (!done())
            {
                if (RealTime >= end)
                {
                    return false;
                }
                PacedStep();
            }
            return true;
        }

        /// <summary>
        /// Sends OnApplicationPause(paused) to every enabled script, as the player does when the
        /// app goes to the background and back.
        /// </summary>
        public static void Pause(bool paused)
        {
            foreach (var behaviour in _behaviours.ToArray())
            {
                if (behaviour._enabledState && !behaviour._destroyed)
                {
                    Send(behaviour, "OnApplicationPause", paused);
                }
            }
        }

        private static void PacedStep()
        {
            var frameRate = Application.targetFrameRate > 0 ? Application.targetFrameRate : 60;
            var start = RealTime;
            Step();
            var rest = 1f / frameRate - (RealTime - start);
            if (rest > 0f)
            {
                Thread.Sleep(TimeSpan.FromSeconds(rest));
            }
        }

        private static void SendToStarted(string message)
        {
            foreach (var behaviour in _behaviours.ToArray())
            {
                if (behaviour._enabledState && behaviour._started && !behaviour._destroyed)
                {
                    Send(behaviour, message);
                }
            }
        }

        #endregion

        #region World

        internal static List<GameObject> GameObjects
        {
            get { return _gameObjects; }
        }

        internal static void AddGameObject(GameObject gameObject)
        {
            if (gameObject._isAsset)
            {
                return;
            }
            gameObject._scene = SceneManager.SceneForNewObjects;
            _gameObjects.Add(gameObject);
            _components.Add(gameObject.transform);
        }

        internal static void ReplaceTransform(Transform replaced, Transform transform)
        {
            replaced._destroyed = true;
            var index = _components.IndexOf(replaced);
            if (index >= 0)
            {
                _components[index] = transform;
            }
        }

        internal static void AddComponent(Component component)
        {
            if (component.gameObject._isAsset)
            {
                return;
            }
            _components.Add(component);
            var behaviour = component as MonoBehaviour;
            if (behaviour != null)
            {
                _behaviours.Add(behaviour);
            }
            RefreshComponent(component);
        }

        internal static List<Object> FindObjects(Type type, bool includeInactive)
        {
            var result = new List<Object>();
            if (type.IsAssignableFrom(typeof(GameObject)))
            {
                foreach (var gameObject in _gameObjects)
                {
                    if (!gameObject._destroyed && (includeInactive || gameObject.activeInHierarchy))
                    {
                        result.Add(gameObject);
                    }
                }
                return result;
            }
            foreach (var component in _components)
            {
                if (!component._destroyed && type.IsInstanceOfType(component) && (includeInactive || component.gameObject.activeInHierarchy))
                {
                    result.Add(component);
                }
            }
            return result;
        }

        #endregion

        #region Lifecycle

        /// <summary>
        /// While a scene is built or an object cloned, Awake and OnEnable wait until the references
        /// are in place.
        /// </summary>
        internal static void BeginDefer()
        {
            _deferDepth++;
        }

        internal static void EndDefer(IEnumerable<GameObject> roots)
        {
            _deferDepth--;
            if (_deferDepth > 0)
            {
                return;
            }
            foreach (var root in roots)
            {
                RefreshHierarchy(root);
            }
        }

        internal static void RefreshHierarchy(GameObject gameObject)
        {
            if (_deferDepth > 0 || gameObject._destroyed || gameObject._isAsset)
            {
                return;
            }
            foreach (var component in gameObject.Components.ToArray())
            {
                RefreshComponent(component);
            }
            foreach (var child in gameObject.transform.Children.ToArray())
            {
                RefreshHierarchy(child.gameObject);
            }
        }

        /// <summary>
        /// Sends Awake the first time the object is active, then OnEnable or OnDisable when the
        /// script's enabled state changes. Deactivation stops the script's coroutines.
        /// </summary>
        internal static void RefreshComponent(Component component)
        {
            var behaviour = component as MonoBehaviour;
            if (_deferDepth > 0 || behaviour == null || behaviour._destroyed || behaviour.gameObject._isAsset)
            {
                return;
            }
            var active = behaviour.gameObject.activeInHierarchy;
            if (active && !behaviour._awoken)
            {
                behaviour._awoken = true;
                Send(behaviour, "Awake");
            }
            var shouldBeEnabled = behaviour.enabled && !behaviour._destroyed && behaviour.gameObject.activeInHierarchy;
            if (shouldBeEnabled && !behaviour._enabledState)
            {
                behaviour._enabledState = true;
                Send(behaviour, "OnEnable");
            }
            else if (!shouldBeEnabled && behaviour._enabledState)
            {
                behaviour._enabledState = false;
                Send(behaviour, "OnDisable");
            }
            if (!behaviour.gameObject.activeInHierarchy)
            {
                StopCoroutines(behaviour);
            }
        }

        internal static void DestroyAtFrameEnd(Object obj)
        {
            if (!_pendingDestroy.Contains(obj))
            {
                _pendingDestroy.Add(obj);
            }
        }

        /// <summary>
        /// OnDisable for enabled scripts, then OnDestroy for those that were awake; a GameObject
        /// takes its children and components with it.
        /// </summary>
        internal static void DestroyNow(Object obj)
        {
            if (obj._destroyed)
            {
                return;
            }
            var gameObject = obj as GameObject;
            if (gameObject != null)
            {
                var hierarchy = new List<GameObject>();
                CollectHierarchy(gameObject, hierarchy);
                foreach (var node in hierarchy)
                {
                    foreach (var component in node.Components.ToArray())
                    {
                        Disable(component);
                    }
                }
                // Every OnDestroy of the hierarchy runs before any of its objects is gone, so
                // one component can still reach the others of its object.
                foreach (var node in hierarchy)
                {
                    foreach (var component in node.Components.ToArray())
                    {
                        SendDestroy(component);
                    }
                }
                foreach (var node in hierarchy)
                {
                    foreach (var component in node.Components.ToArray())
                    {
                        Forget(component);
                    }
                    node._destroyed = true;
                    _gameObjects.Remove(node);
                }
                var parent = gameObject.transform.parent;
                if (parent != null)
                {
                    parent.Children.Remove(gameObject.transform);
                }
                return;
            }
            var single = obj as Component;
            if (single != null)
            {
                if (single is Transform)
                {
                    Debug.LogError("Destroying the transform component is not permitted.");
                    return;
                }
                Disable(single);
                SendDestroy(single);
                Forget(single);
                single.gameObject.RemoveComponent(single);
                return;
            }
            obj._destroyed = true;
        }

        private static void CollectHierarchy(GameObject gameObject, List<GameObject> result)
        {
            result.Add(gameObject);
            foreach (var child in gameObject.transform.Children)
            {
                CollectHierarchy(child.gameObject, result);
            }
        }

        private static void Disable(Component component)
        {
            var behaviour = component as MonoBehaviour;
            if (behaviour == null)
            {
                return;
            }
            if (behaviour._enabledState)
            {
                behaviour._enabledState = false;
                Send(behaviour, "OnDisable");
            }
            StopCoroutines(behaviour);
        }

        private static void SendDestroy(Component component)
        {
            var behaviour = component as MonoBehaviour;
            if (behaviour != null && behaviour._awoken && !behaviour._destroyed)
            {
                Send(behaviour, "OnDestroy");
                StopCoroutines(behaviour);
            }
        }

        private static void Forget(Component component)
        {
            component._destroyed = true;
            _components.Remove(component);
            var behaviour = component as MonoBehaviour;
            if (behaviour != null)
            {
                _behaviours.Remove(behaviour);
            }
        }

        #endregion

        #region Messages

        /// <summary>
        /// Calls a message method (public or not, declared anywhere up the script's class chain) if
        /// the script has one; an exception is logged, as Unity does.
        /// </summary>
        internal static object Send(MonoBehaviour behaviour, string message, params object[] args)
        {
            var method = FindMessage(behaviour.GetType(), message, args.Length);
            if (method == null)
            {
                return null;
            }
            return Call(behaviour, method, args);
        }

        /// <summary>
        /// SendMessage: a method with one parameter that takes the value, or with none.
        /// </summary>
        internal static bool Invoke(MonoBehaviour behaviour, string methodName, object value)
        {
            var method = FindMessage(behaviour.GetType(), methodName, 1);
            if (method != null && (value == null ? !method.GetParameters()[0].ParameterType.IsValueType : method.GetParameters()[0].ParameterType.IsInstanceOfType(value)))
            {
                Call(behaviour, method, new[] { value });
                return true;
            }
            method = FindMessage(behaviour.GetType(), methodName, 0);
            if (method != null)
            {
                Call(behaviour, method, new object[0]);
                return true;
            }
            return false;
        }

        private static object Call(MonoBehaviour behaviour, MethodInfo method, object[] args)
        {
            try
            {
                return method.Invoke(behaviour, args);
            }
            catch (TargetInvocationException exception)
            {
                Debug.LogException(exception.InnerException);
                return null;
            }
        }

        private static MethodInfo FindMessage(Type type, string message, int parameterCount)
        {
            var key = type.FullName + ":" + message + ":" + parameterCount;
            MethodInfo method;
            if (_messages.TryGetValue(key, out method))
            {
                return method;
            }
            for (var current = type; current != null && current != typeof(MonoBehaviour); current = current.BaseType)
            {
                foreach (var candidate in current.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (candidate.Name == message && candidate.GetParameters().Length == parameterCount && !candidate.IsGenericMethodDefinition)
                    {
                        method = candidate;
                        break;
                    }
                }
                if (method != null)
                {
                    break;
                }
            }
            _messages[key] = method;
            return method;
        }

        #endregion

        #region Coroutines

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var coroutine = new Coroutine(owner, routine);
            _coroutines.Add(coroutine);
            Advance(coroutine);
            return coroutine;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (var coroutine in _coroutines)
            {
                if (coroutine.Owner == owner)
                {
                    coroutine.Stop();
                }
            }
        }

        /// <summary>
        /// Runs the routine to its next wait; a yielded enumerator runs nested at once, and the
        /// outer routine goes on when it ends.
        /// </summary>
        private static void Advance(Coroutine coroutine)
        {
            while (!coroutine.IsDone)
            {
                var routine = coroutine.Top;
                bool moved;
                try
                {
                    moved = routine.MoveNext();
                }
                catch (Exception exception)
                {
                    Debug.LogException(exception);
                    coroutine.Stop();
                    return;
                }
                if (coroutine.IsDone)
                {
                    return;
                }
                if (!moved)
                {
                    coroutine.Pop();
                    continue;
                }
                var yielded = routine.Current;
                var nested = yielded as IEnumerator;
                if (nested != null)
                {
                    coroutine.Push(nested);
                    continue;
                }
                coroutine.Wait(yielded);
                return;
            }
        }

        #endregion

        #region Cloning

        /// <summary>
        /// Clones the object with its children and components. Serialized fields are copied
        /// shallowly; references into the cloned hierarchy point at the clones.
        /// </summary>
        internal static GameObject CloneGameObject(GameObject original)
        {
            BeginDefer();
            var map = new Dictionary<Object, Object>();
            var clone = CloneNode(original, null, map);
            clone.name = original.name + "(Clone)";
            foreach (var pair in map)
            {
                var source = pair.Key as Component;
                if (source != null && !(source is Transform))
                {
                    CopyFields(source, (Component)pair.Value, map);
                }
            }
            EndDefer(new[] { clone });
            return clone;
        }

        private static GameObject CloneNode(GameObject original, Transform parent, Dictionary<Object, Object> map)
        {
            var clone = new GameObject(original.name);
            if (original.transform is RectTransform)
            {
                clone.AddComponent(typeof(RectTransform));
            }
            if (parent != null)
            {
                clone.transform.parent = parent;
            }
            clone.transform.localPosition = original.transform.localPosition;
            clone.transform.localScale = original.transform.localScale;
            clone.SetActive(original.activeSelf);
            map[original] = clone;
            map[original.transform] = clone.transform;
            foreach (var component in original.Components.ToArray())
            {
                if (component is Transform || component._destroyed)
                {
                    continue;
                }
                var copy = clone.AddComponent(component.GetType());
                map[component] = copy;
                var behaviour = component as Behaviour;
                if (behaviour != null)
                {
                    ((Behaviour)copy).enabled = behaviour.enabled;
                }
            }
            foreach (var child in original.transform.Children.ToArray())
            {
                CloneNode(child.gameObject, clone.transform, map);
            }
            return clone;
        }

        private static void CopyFields(Component source, Component target, Dictionary<Object, Object> map)
        {
            for (var type = source.GetType(); type != null && type != typeof(MonoBehaviour) && type != typeof(Behaviour) && type != typeof(Component); type = type.BaseType)
            {
                var standIn = type.Assembly == typeof(Object).Assembly;
                foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!standIn && !IsSerialized(field))
                    {
                        continue;
                    }
                    var value = field.GetValue(source);
                    var reference = value as Object;
                    Object mapped;
                    if (!ReferenceEquals(reference, null) && map.TryGetValue(reference, out mapped))
                    {
                        value = mapped;
                    }
                    // Values are copied as they are, so an array, list or serializable object held
                    // in a serialized field is shared by the original and the clone, whereas
                    // Unity's Instantiate gives the clone its own copy of such serialized data.
                    field.SetValue(target, value);
                }
            }
        }

        /// <summary>
        /// Unity serializes public fields and [SerializeField] ones, never static, readonly or
        /// [NonSerialized] fields.
        /// </summary>
        internal static bool IsSerialized(FieldInfo field)
        {
            if (field.IsStatic || field.IsInitOnly || field.IsDefined(typeof(NonSerializedAttribute), false))
            {
                return false;
            }
            // Only the field's modifiers and attributes are checked, not its type, so a public
            // field of a type Unity does not serialize, such as a Dictionary, still counts here
            // and is copied by CloneGameObject, while Unity would leave it at its default in the
            // clone.
            return field.IsPublic || field.IsDefined(typeof(SerializeField), false);
        }

        #endregion
    }
}
