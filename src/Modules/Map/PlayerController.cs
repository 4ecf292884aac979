using UnityEngine;
using UnityEngine.UI;

namespace Modules.Map
{
    /// <summary>
    /// The player's avatar on the map. The nodes move it from node to node; it shows the player's
    /// picture, brings the map to it, and is shown only while the map lays out its location.
    /// </summary>
    public class PlayerController : MonoBehaviour
    {
        [SerializeField]
        private MapController _mapController;
        [SerializeField]
        private Image _playerImage;

        private int _location;

        private void Start()
        {
            _mapController.OnChangeLocation += MapController_ChangeLocation;
        }

        private void OnDestroy()
        {
            _mapController.OnChangeLocation -= MapController_ChangeLocation;
        }

        public void SetPlayerImage(Sprite image)
        {
            _playerImage.sprite = image;
        }

        /// <summary>
        /// The location of the node the avatar stands on or walks to.
        /// </summary>
        public void SetLocationBelong(int location)
        {
            _location = location;
            UpdateVisibility(_mapController.CurrentLocation);
        }

        /// <summary>
        /// Makes the map lay out the given location as its current one.
        /// </summary>
        public void UpdateLocationPos(int location)
        {
            _mapController.SetLocation(location);
        }

        /// <summary>
        /// Moves the map by the opposite of the given world position, which brings that point to
        /// the world origin, where the map camera looks.
        /// </summary>
        public void SetFocus(Vector3 position)
        {
            _mapController.SetMapPos(position);
        }

        private void MapController_ChangeLocation(int currentLocation)
        {
            UpdateVisibility(currentLocation);
        }

        /// <summary>
        /// The map lays out only the current location and its two neighbours, so the avatar of
        /// any other location would stand on nothing.
        /// </summary>
        private void UpdateVisibility(int currentLocation)
        {
            _playerImage.gameObject.SetActive(currentLocation >= _location - 1 && currentLocation <= _location + 1);
        }
    }
}
