// Stand-in for UnityEngine.Transform and UnityEngine.RectTransform: position, scale and the
// parent/child hierarchy (no rotation; nothing is rendered).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        private Transform _parent;
        private readonly List<Transform> _children = new List<Transform>();
        private Vector3 _localPosition;
        private Vector3 _localScale = new Vector3(1f, 1f, 1f);

        internal Transform()
        {
        }

        internal List<Transform> Children
        {
            get { return _children; }
        }

        public Vector3 localPosition
        {
            get { return _localPosition; }
            set { _localPosition = value; }
        }

        public Vector3 localScale
        {
            get { return _localScale; }
            set { _localScale = value; }
        }

        public Vector3 position
        {
            get
            {
                if (_parent == null)
                {
                    return _localPosition;
                }
                var parentPosition = _parent.position;
                var parentScale = _parent.LossyScale;
                return new Vector3(
                    parentPosition.x + parentScale.x * _localPosition.x,
                    parentPosition.y + parentScale.y * _localPosition.y,
                    parentPosition.z + parentScale.z * _localPosition.z);
            }
            set
            {
                if (_parent == null)
                {
                    _localPosition = value;
                    return;
                }
                var parentPosition = _parent.position;
                var parentScale = _parent.LossyScale;
                _localPosition = new Vector3(
                    Unscale(value.x - parentPosition.x, parentScale.x),
                    Unscale(value.y - parentPosition.y, parentScale.y),
                    Unscale(value.z - parentPosition.z, parentScale.z));
            }
        }

        /// <summary>
        /// Setting the parent keeps the world position, as Unity does.
        /// </summary>
        public Transform parent
        {
            get { return _parent; }
            set
            {
                var worldPosition = position;
                if (_parent != null)
                {
                    _parent._children.Remove(this);
                }
                _parent = value;
                if (_parent != null)
                {
                    _parent._children.Add(this);
                    gameObject._scene = _parent.gameObject._scene;
                }
                position = worldPosition;
                Engine.RefreshHierarchy(gameObject);
            }
        }

        private Vector3 LossyScale
        {
            get
            {
                if (_parent == null)
                {
                    return _localScale;
                }
                var parentScale = _parent.LossyScale;
                return new Vector3(parentScale.x * _localScale.x, parentScale.y * _localScale.y, parentScale.z * _localScale.z);
            }
        }

        private static float Unscale(float value, float scale)
        {
            return scale == 0f ? value : value / scale;
        }

        /// <summary>
        /// Puts this transform in the place of another one of the same GameObject.
        /// </summary>
        internal void TakeOver(Transform old)
        {
            _localPosition = old._localPosition;
            _localScale = old._localScale;
            _parent = old._parent;
            if (_parent != null)
            {
                _parent._children[_parent._children.IndexOf(old)] = this;
            }
            foreach (var child in old._children)
            {
                child._parent = this;
                _children.Add(child);
            }
            old._children.Clear();
            old._parent = null;
        }
    }

    public sealed class RectTransform : Transform
    {
        private static readonly Rect DefaultRect = new Rect(-50f, -50f, 100f, 100f);

        internal RectTransform()
        {
        }

        /// <summary>
        /// A canvas covers the screen; any other rect keeps Unity's default size of 100 x 100.
        /// </summary>
        public Rect rect
        {
            get
            {
                if (gameObject.GetComponent<Canvas>() != null)
                {
                    return new Rect(-Screen.width / 2f, -Screen.height / 2f, Screen.width, Screen.height);
                }
                // Unity works the rect out from the anchors, sizeDelta and pivot. None of these
                // exist in this stub, so every RectTransform without a Canvas returns this same
                // fixed rect.
                return DefaultRect;
            }
        }

        /// <summary>
        /// With the anchors at the parent's centre, the anchored position is the local x and y.
        /// </summary>
        public Vector2 anchoredPosition
        {
            get { return localPosition; }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }
    }
}
