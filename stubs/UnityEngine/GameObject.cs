// Stand-in for UnityEngine.GameObject: a named node holding components, a Transform, an active
// state and the scene it belongs to.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        private readonly List<Component> _components = new List<Component>();

        private bool _activeSelf = true;

        /// <summary>
        /// The scene the object was built in (null outside scenes); asset objects (prefabs) live
        /// outside the world and receive no messages.
        /// </summary>
        internal string _scene;
        internal bool _isAsset;

        /// <summary>
        /// Only the full name is compared here, so a name containing '/' never matches; Unity reads
        /// such a name as a path through the hierarchy.
        /// </summary>
        public GameObject(string name) : this(name, false)
        {
        }

        internal GameObject(string name, bool isAsset)
        {
            this.name = name;
            _isAsset = isAsset;
            _components.Add(new Transform { _gameObject = this });
            Engine.AddGameObject(this);
        }

        #region Hierarchy and state

        public Transform transform
        {
            get { return (Transform)_components[0]; }
        }

        public bool activeSelf
        {
            get { return _activeSelf; }
        }

        public bool activeInHierarchy
        {
            get
            {
                if (!_activeSelf || _destroyed || _isAsset)
                {
                    return false;
                }
                var parent = transform.parent;
                return parent == null || parent.gameObject.activeInHierarchy;
            }
        }

        public void SetActive(bool value)
        {
            if (_activeSelf == value)
            {
                return;
            }
            _activeSelf = value;
            Engine.RefreshHierarchy(this);
        }

        #endregion

        #region Components

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type componentType)
        {
            var component = (Component)Activator.CreateInstance(componentType, true);
            component._gameObject = this;
            if (component is Transform)
            {
                // A RectTransform replaces the plain Transform, keeping its place in the hierarchy.
                var replaced = transform;
                ((Transform)component).TakeOver(replaced);
                _components[0] = component;
                Engine.ReplaceTransform(replaced, (Transform)component);
                return component;
            }
            if (component.NeedsRectTransform && !(transform is RectTransform))
            {
                AddComponent(typeof(RectTransform));
            }
            _components.Add(component);
            Engine.AddComponent(component);
            return component;
        }

        public T GetComponent<T>()
        {
            foreach (var component in _components)
            {
                if (!component._destroyed && component is T)
                {
                    return (T)(object)component;
                }
            }
            return default(T);
        }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            var found = GetComponentsInChildren(typeof(T), includeInactive);
            return found.Count > 0 ? (T)(object)found[0] : default(T);
        }

        /// <summary>
        /// Depth first, this object first.
        /// </summary>
        internal List<Component> GetComponentsInChildren(Type type, bool includeInactive)
        {
            var result = new List<Component>();
            CollectComponents(type, includeInactive, result);
            return result;
        }

        private void CollectComponents(Type type, bool includeInactive, List<Component> result)
        {
            if (_destroyed || (!includeInactive && !activeInHierarchy))
            {
                return;
            }
            foreach (var component in _components)
            {
                if (!component._destroyed && type.IsInstanceOfType(component))
                {
                    result.Add(component);
                }
            }
            foreach (var child in transform.Children)
            {
                child.gameObject.CollectComponents(type, includeInactive, result);
            }
        }

        internal List<Component> Components
        {
            get { return _components; }
        }

        internal int IndexOfComponent(Component component)
        {
            return _components.IndexOf(component);
        }

        internal Component ComponentAt(int index)
        {
            return _components[index];
        }

        internal void RemoveComponent(Component component)
        {
            _components.Remove(component);
        }

        #endregion

        #region Find and messages

        /// <summary>
        /// The first active object with this name.
        /// </summary>
        public static GameObject Find(string name)
        {
            foreach (var gameObject in Engine.GameObjects)
            {
                if (gameObject.name == name && gameObject.activeInHierarchy)
                {
                    return gameObject;
                }
            }
            return null;
        }

        /// <summary>
        /// Calls the method on every MonoBehaviour of this object that has it, as native code does
        /// with UnitySendMessage.
        /// </summary>
        public void SendMessage(string methodName, object value)
        {
            var received = false;
            foreach (var component in _components.ToArray())
            {
                var behaviour = component as MonoBehaviour;
                if (behaviour == null)
                {
                    continue;
                }
                if (Engine.Invoke(behaviour, methodName, value))
                {
                    received = true;
                }
            }
            if (!received)
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
            }
        }

        #endregion
    }
}
