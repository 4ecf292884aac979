using UnityEngine;

namespace Common.Tools.Behaviour
{
    /// <summary>
    /// MonoBehaviour that looks up its transform and gameObject once and keeps them, so frequent
    /// use costs no engine call.
    /// </summary>
    public class CachedBehaviour : MonoBehaviour
    {
        private Transform _transform;
        private GameObject _gameObject;

        public CachedBehaviour()
        {
        }

        public new Transform transform
        {
            get
            {
                if (_transform == null)
                {
                    _transform = base.transform;
                }

                return _transform;
            }
        }

        public new GameObject gameObject
        {
            get
            {
                if (_gameObject == null)
                {
                    _gameObject = base.gameObject;
                }

                return _gameObject;
            }
        }
    }
}
