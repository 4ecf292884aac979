// Stand-in for UnityEngine.Object: the base of everything the engine owns, with Unity's `== null`
// for destroyed objects, Instantiate, Destroy and the object searches.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class Object
    {
        private string _name;

        internal bool _destroyed;

        public virtual string name
        {
            get { return _name; }
            set { _name = value; }
        }

        #region Equality

        /// <summary>
        /// A destroyed object compares equal to null, as in Unity.
        /// </summary>
        public static bool operator ==(Object x, Object y)
        {
            return CompareBaseObjects(x, y);
        }

        public static bool operator !=(Object x, Object y)
        {
            return !CompareBaseObjects(x, y);
        }

        public static implicit operator bool(Object exists)
        {
            return !ReferenceEquals(exists, null) && !exists._destroyed;
        }

        public override bool Equals(object other)
        {
            var otherObject = other as Object;
            if (otherObject == null && other != null && !(other is Object))
            {
                return false;
            }
            return CompareBaseObjects(this, otherObject);
        }

        public override int GetHashCode()
        {
            return RuntimeHelpers.GetHashCode(this);
        }

        private static bool CompareBaseObjects(Object lhs, Object rhs)
        {
            var lhsNull = ReferenceEquals(lhs, null);
            var rhsNull = ReferenceEquals(rhs, null);
            if (lhsNull && rhsNull)
            {
                return true;
            }
            if (rhsNull)
            {
                return lhs._destroyed;
            }
            if (lhsNull)
            {
                return rhs._destroyed;
            }
            return ReferenceEquals(lhs, rhs);
        }

        public override string ToString()
        {
            return name + " (" + GetType().FullName + ")";
        }

        #endregion

        #region Instantiate and destroy

        /// <summary>
        /// For a null original this stub fails with a NullReferenceException further down, whereas
        /// Unity throws an ArgumentException saying the object to instantiate is null.
        /// </summary>
        public static Object Instantiate(Object original)
        {
            var gameObject = original as GameObject;
            if (gameObject != null)
            {
                return Engine.CloneGameObject(gameObject);
            }
            var component = original as Component;
            if (component != null)
            {
                var clone = Engine.CloneGameObject(component.gameObject);
                var index = component.gameObject.IndexOfComponent(component);
                return clone.ComponentAt(index);
            }
            // MemberwiseClone is shallow, so lists and other reference fields of the copy stay
            // shared with the original, whereas Unity's Instantiate copies the serialized data
            // into the new object.
            var copy = (Object)original.MemberwiseClone();
            copy._destroyed = false;
            copy.name = original.name + "(Clone)";
            return copy;
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Instantiate((Object)original);
        }

        /// <summary>
        /// Destroys the object at the end of the current frame.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (obj)
            {
                Engine.DestroyAtFrameEnd(obj);
            }
        }

        public static void DestroyImmediate(Object obj)
        {
            if (obj)
            {
                Engine.DestroyNow(obj);
            }
        }

        /// <summary>
        /// Keeps the object's root out of the scenes, so loading a scene in Single mode spares it.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
            var gameObject = target as GameObject ?? ((Component)target).gameObject;
            var root = gameObject.transform;
            while (root.parent != null)
            {
                root = root.parent;
            }
            root.gameObject._scene = SceneManagement.SceneManager.DontDestroyOnLoadScene;
        }

        #endregion

        #region Find

        /// <summary>
        /// The first object of the type on an active GameObject.
        /// </summary>
        public static T FindObjectOfType<T>() where T : Object
        {
            var found = Engine.FindObjects(typeof(T), false);
            return found.Count > 0 ? (T)found[0] : null;
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            var found = Engine.FindObjects(typeof(T), false);
            var result = new T[found.Count];
            for (var i = 0; i < found.Count; i++)
            {
                result[i] = (T)found[i];
            }
            return result;
        }

        public static Object[] FindObjectsOfType(Type type, bool includeInactive)
        {
            return Engine.FindObjects(type, includeInactive).ToArray();
        }

        #endregion
    }
}
