/*
 * Drives one level node on the map: its number, type sprite, stars, path dots and friend avatars,
 * plus the animation of the player marker walking to it. SetPath must run before MovePlayerToNode.
 * SetPath stores the previous node and fills every waypoint but the first from the path dots.
 * MovePlayerToNode then puts the player's start in slot 0, tweens along the waypoints with
 * DOTween, recolours dots as waypoints are passed, and on completion places the player and raises
 * NodePlayerArrived. Clicks are only forwarded through NodeClicked.
 */
using System;

using Common.Managers.Input;

using DG.Tweening;

using Modules.App;
using Modules.App.Data.Users;

using UnityEngine;
using UnityEngine.UI;


namespace Modules.Map.LevelNodes
{
    public class NodeController : MonoBehaviour
    {
        public Friend Friend;
        
        public event Action<NodeController> NodeClicked;
        public event Action<NodeController> NodePlayerArrived;

        public int Idx
        {
            get
            {
                return _idx;
            }
            set
            {
                _idx = value;
            }
        }

        [SerializeField]
        private int _location;
        [SerializeField]
        private Image _nodeImage;
        [SerializeField]
        private Sprite[] _nodesTextures;
        [SerializeField]
        private Text _levelText;
        [SerializeField]
        private GameObject[] _starsActive;
        [SerializeField]
        private GameObject[] _starsDisabled;
        [SerializeField]
        private GameObject[] _pathGO;
        [SerializeField]
        private SpriteRenderer[] _pathImage;
        [SerializeField]
        private Sprite[] _pathTextures;

        [SerializeField]
        private Image _friendImage;
        [SerializeField]
        private GameObject _friendGO;
        [SerializeField]
        private GameObject _friendBackGO1;
        [SerializeField]
        private GameObject _friendBackGO2;

        [SerializeField]
        private PlayerController _playerComtroller;
        [SerializeField]
        private Transform _playerTransform;
        

        [SerializeField]
        private int _idx;
        /// <summary>
        /// Layout after SetPath: slot 0 is the player's start, filled at move time; the middle
        /// slots are the dot positions offset by this node's local position; the last slot is the
        /// node itself.
        /// </summary>
        [SerializeField]
        private Vector3[] _wayPoints;

        /// <summary>
        /// Set only by SetPath; MovePlayerToNode dereferences it, so calling that first throws.
        /// </summary>
        private NodeController _prevNode;

        public void OnClick()
        {
            if (NodeClicked != null)
            {
                NodeClicked(this);
            }
        }

        public void ActivatePath(bool isActive)
        {
            for (int i = 0, imax = _pathGO.Length; i < imax; i++)
            {
                _pathGO[i].SetActive(isActive);
            }
        }
        public void SetPath(NodeController prevNode)
        {
            _prevNode = prevNode;

            Vector3 newPos = transform.localPosition;
            
            // Two extra slots beyond the dots; e.g. 3 dots give 5 waypoints, with slot 0 kept for
            // the start and slot 4 for the node.
            _wayPoints = new Vector3[_pathGO.Length + 2];
            for (int i = 0, imax = _pathGO.Length; i < imax; i++)
            {
                // E.g. a dot at (0,50) on a node at (200,300) becomes waypoint (200,350).
                _wayPoints[i + 1] = _pathGO[i].transform.localPosition + newPos;
            }
            _wayPoints[_wayPoints.Length - 1] = newPos;
        }

        public void SetLevel(int level, NodeType type, int starsCount)
        {
            for (int i = 0, imax = _pathGO.Length; i < imax; i++)
            {
                // Level 1 hides its path dots and every later level shows them.
                _pathGO[i].SetActive(level > 1);
            }

            _levelText.text = level.ToString();
            SetType(type);
            SetStars(starsCount);
        }

        

        public void SetType(NodeType _type)
        {
            int typeIdx = (int)_type;

            // An enum value with no matching sprite falls back to sprite 0.
            if (typeIdx < 0 || typeIdx >= _nodesTextures.Length)
            {
                typeIdx = 0;
            }
            _nodeImage.sprite = _nodesTextures[typeIdx];
            for (int i = 0, imax = _pathImage.Length; i < imax; i++)
            {
                // Type 0 (Loked) uses path texture 0, and any other type uses texture 1.
                _pathImage[i].sprite = (typeIdx == 0) 
                    ? _pathTextures[0]
                    : _pathTextures[1];
            }
        }

        public void SetStars(int num)
        {
            // Always walks three stars, so both arrays need at least three entries; e.g. num 2
            // lights stars 0 and 1 and greys star 2, num 0 or less greys all, and more than 3
            // lights all.
            for (int i = 0; i < 3; i++)
            {
                bool isActive = num - 1 >= i;
                _starsActive[i].SetActive(isActive);
                _starsDisabled[i].SetActive(!isActive);
            }
        }

        public void SetPlayerImage(Sprite image)
        {
            _playerComtroller.SetPlayerImage(image);
        }        

        public void SetPlayerToNode()
        {
            _playerComtroller.SetLocationBelong(_location);
            _playerTransform.position = transform.position;
        }

        public void SetFocusAtNode()
        {
            _playerComtroller.UpdateLocationPos(_location);
            _playerComtroller.SetFocus(transform.position);
        }

        public void MovePlayerToNode()
        {
            // The node being left is shown as completed before the marker starts walking.
            _prevNode.SetType(NodeType.Completed);            

            _playerComtroller.SetLocationBelong(_location);
            // The marker jumps to the previous node first, so the tween starts there even if it
            // was elsewhere.
            _playerTransform.position = _prevNode.GetNodePosition();

            // The start is read back in local space because DOLocalPath tweens localPosition.
            _wayPoints[0] = _playerTransform.localPosition;
            
            // Duration grows with the waypoint count, 1.6 s per 4 points; e.g. 2 dots give 4
            // waypoints and 1.6 s, while 5 dots give 7 waypoints and 2.8 s.
            float duraction = MoveDuration * _wayPoints.Length / DefaultLength;

            // Catmull-Rom curve through the waypoints at path resolution 10; red is only the
            // editor gizmo colour of the path.
            _playerTransform.DOLocalPath(_wayPoints, duraction, PathType.CatmullRom, PathMode.Ignore, 10, Color.red)
                .OnWaypointChange(OnWaipointChange)
                .OnComplete(OnPathComplited);

            _playerTransform.DOPlay();
        }

        private const float MoveDuration = 1.6f;
        private const float DefaultLength = 4f;

        private void OnPathComplited()
        {
            SetPlayerToNode();
            // Sprite 2 is what SetType shows for Current, since the enum value indexes
            // _nodesTextures.
            _nodeImage.sprite = _nodesTextures[2];
            if (NodePlayerArrived != null)
            {
                NodePlayerArrived(this);
            }
        }

        private void OnWaipointChange(int id)
        {
            if(_pathImage == null)
            {
                return;
            }

            // Waypoint 1 maps to dot 0; the clamp keeps the start and end waypoints on a real dot,
            // e.g. with 3 dots, id 4 recolours dot 2.
            int idx = Mathf.Clamp(id - 1, 0, _pathImage.Length - 1);
            _pathImage[idx].sprite = _pathTextures[1];

        }

        public Vector3 GetNodePosition()
        {
            return transform.position;
        }

        public void ShowFriends(int numFriends)
        {

            // The count switches on up to three stacked avatar slots; e.g. 2 shows the front
            // avatar and the first back one.
            _friendGO.SetActive(numFriends > 0);
            _friendBackGO1.SetActive(numFriends > 1);
            _friendBackGO2.SetActive(numFriends > 2);
        }

        public void SetFriendImage(Sprite image)
        {
            _friendImage.sprite = image;
        }

        

        public void SetFriend(Friend friend)
        {
            Friend = friend;
            SetFriendImage(Friend.Avatar);
        }

        /// <summary>
        /// The numeric values double as indices into _nodesTextures, so their order must match that
        /// array.
        /// </summary>
        public enum NodeType
        {
            Loked,
            Completed,
            Current
        }
    }
}
