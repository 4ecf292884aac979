/*
 * Shows the lock state of a content gate in front of a node, with up to three friend avatar slots
 * beside it. Lock, UnLock and Disable each set which state image and fireflies are visible, and
 * they hide or show the path dots of _firstNode. Friend slots start hidden, are hidden again by
 * UnLock and Disable, and only their sprites are set here. Clicks are forwarded through
 * LockerClicked. Every friend array is indexed 0 to 2, so each needs at least three entries.
 */
using Modules.Map.LevelNodes;

using System;

using UnityEngine;
using UnityEngine.UI;

namespace Modules.Map
{
    public class LockerController : MonoBehaviour
    {
        public event Action<LockerController> LockerClicked;

        [SerializeField]
        private NodeController _firstNode;
        [SerializeField]
        private GameObject _lockedImageGO;
        [SerializeField]
        private GameObject _unlockedImageGO;
        [SerializeField]
        private Image[] _friendImages;
        [SerializeField]
        private GameObject[] _friendGO;
        [SerializeField]
        private Sprite _emptyAvatar;
        [SerializeField]
        private GameObject _fireFlies;

        private void Start()
        {
            // Friend slots start hidden; this class never shows them again, so that is left to
            // whoever owns the objects.
            _friendGO[0].SetActive(false);
            _friendGO[1].SetActive(false);
            _friendGO[2].SetActive(false);
        }

        public void OnClick()
        {
            if (LockerClicked != null)
            {
                LockerClicked(this);
            }
        }

        /// <summary>
        /// Unlike UnLock and Disable, locking leaves the friend slots as they are.
        /// </summary>
        public void Lock()
        {
            _lockedImageGO.SetActive(true);
            _unlockedImageGO.SetActive(false);
            _fireFlies.SetActive(true);

            if (_firstNode != null)
            {
                _firstNode.ActivatePath(false);
            }
        }

        public void UnLock()
        {
            _lockedImageGO.SetActive(false);
            _unlockedImageGO.SetActive(true);
            _fireFlies.SetActive(false);

            _friendGO[0].SetActive(false);
            _friendGO[1].SetActive(false);
            _friendGO[2].SetActive(false);
            if (_firstNode != null)
            {
                _firstNode.ActivatePath(true);
            }
        }

        /// <summary>
        /// Neither state image is shown, yet the first node's path is turned on exactly as in
        /// UnLock.
        /// </summary>
        public void Disable()
        {
            _lockedImageGO.SetActive(false);
            _unlockedImageGO.SetActive(false);
            _fireFlies.SetActive(false);

            _friendGO[0].SetActive(false);
            _friendGO[1].SetActive(false);
            _friendGO[2].SetActive(false);
            if (_firstNode != null)
            {
                _firstNode.ActivatePath(true);
            }
        }

        public void SetFriendImage(int idx, Sprite image)
        {
            // Out-of-range indices write to the nearest slot; e.g. 5 sets slot 2 and -1 sets slot
            // 0.
            int num = Mathf.Clamp(idx, 0, 2);
            _friendImages[num].sprite = image;
        }

        /// <summary>
        /// Resets only the sprites, not whether the slots are visible.
        /// </summary>
        public void ClearFriends()
        {
            _friendImages[0].sprite = _emptyAvatar;
            _friendImages[1].sprite = _emptyAvatar;
            _friendImages[2].sprite = _emptyAvatar;
        }
    }
}
