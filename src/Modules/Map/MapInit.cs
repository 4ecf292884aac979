/*
 * Calls the map controller's Initialize with the input manager in Awake, so gesture handlers are
 * subscribed before the map's Start runs.
 */
using Common.Managers.Input;

using UnityEngine;

namespace Modules.Map
{
    public class MapInit : MonoBehaviour
    {
        [SerializeField]
        private MapController _mapController;

        [SerializeField]
        private EasyTouchInputManager _inputManager;

        private void Awake()
        {
            _mapController.Initialize(_inputManager);
        }
    }
}
