/*
 * Wraps the map controller for the lobby: it initializes the map with the input manager and
 * numbers each map node by its array position.
 */
using Common.Managers.Input;
using Modules.Map;
using UnityEngine;

namespace Modules.App.Controller.Lobby
{
    public class LobbyController : MonoBehaviour
    {
        [SerializeField] private MapController _mapController;

        public Map.LevelNodes.NodeController[] MapNodes { get { return _mapController.Nodes; } }

        public void Initialize(EasyTouchInputManager inputManager)
        {
            _mapController.Initialize(inputManager);

            for (int i = 0, length = _mapController.Nodes.Length; i < length; i++)
            {
                var node = _mapController.Nodes[i];
                node.Idx = i;
            }
        }

        /// <summary>
        /// Resets every node index to 0 before releasing the map, undoing the numbering done in
        /// Initialize.
        /// </summary>
        public void Release()
        {
            for (int i = 0, length = _mapController.Nodes.Length; i < length; i++)
            {
                var node = _mapController.Nodes[i];
                node.Idx = 0;
            }
            _mapController.Release();
        }

        /// <summary>
        /// Reads the orthographic size straight from the map camera; UpdateMapCamera sets it back
        /// through the map controller.
        /// </summary>
        public float GetMapCameraSize()
        {
            var cam = _mapController.Camera;
            return cam.orthographicSize;
        }

        public void UpdateMapCamera(float size)
        {
            _mapController.SetCameraSize(size);
        }
    }
}
