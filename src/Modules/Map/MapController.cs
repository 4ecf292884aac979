/*
 * Scrolls and zooms a vertically stacked map of locations seen through an orthographic camera,
 * driven by EasyTouch gestures. Scrolling moves the canvas rather than the camera. Initialize
 * subscribes the gesture handlers and Release removes them. Gestures only set targets and states,
 * while LateUpdate eases toward the targets each frame. Every movement ends in ApplyScroll, which
 * clamps the map against stopper transforms and steps between locations. Only the current location
 * and its neighbours are active; ChangeLocations puts their panels at -2048, 0 and +2048 and
 * raises OnChangeLocation.
 */
using Modules.Map.LevelNodes;

using System;

using UnityEngine;
using UnityEngine.UI;

using Common.Managers.Input;

using HedgehogTeam.EasyTouch;

namespace Modules.Map
{
    public class MapController : MonoBehaviour
    {
        public event Action<int> OnChangeLocation;

        [SerializeField]
        [Header("Controls config:")]
        private float _minCameraSize = 6f;
        [SerializeField]
        private float _maxCameraSize = 10f;
        [SerializeField]
        private float _sensitivityZoom = 1.5f;
        [SerializeField]
        private float _sensitivityScroll = 1f;

        /// <summary>
        /// Target camera size that pinches and resets change, always kept within the min and max
        /// sizes.
        /// </summary>
        private float _cameraSize = DefaultCameraSize;
        /// <summary>
        /// Smoothed size actually written to the camera while zooming.
        /// </summary>
        private float _lerpedCameraSize = DefaultCameraSize;

        /// <summary>
        /// Rate at which the shown position follows the finger target, as a fraction per second.
        /// </summary>
        [SerializeField]
        private float _filterScroll = DefaultCameraSize;
        /// <summary>
        /// Decay rate of the coasting step after a swipe ends.
        /// </summary>
        [SerializeField]
        private float _filterGlide = 2.2f;
        /// <summary>
        /// Rate at which the camera size follows the target size.
        /// </summary>
        [SerializeField]
        private float _filterZoom = 7f;

        /// <summary>
        /// Scroll eases the shown position toward the finger target; Glide keeps moving by the last
        /// step while it decays; Idle does nothing.
        /// </summary>
        private enum ScrollType
        {
            Idle,
            Scroll,
            Glide
        }

        private enum ZoomType
        {
            Idle,
            Zoom
        }

        private EasyTouchInputManager _inputManager;

        [SerializeField]
        private Camera _mapCamera;
        [SerializeField]
        private Canvas _map;

        /// <summary>
        /// Only the world positions matter: the left stopper gives the left and bottom limits, the
        /// right stopper the right and top limits.
        /// </summary>
        [HideInInspector]
        [SerializeField]
        private RectTransform _leftStopper;
        [SerializeField]
        [HideInInspector]
        private RectTransform _RightStopper;
        /// <summary>
        /// Its y marks how low the view must reach before the previous location's panels are shown.
        /// </summary>
        [HideInInspector]
        [SerializeField]
        private RectTransform _SwitchPropsDetector;
        [SerializeField]
        private SpriteRenderer _backPlace0;
        [SerializeField]
        private SpriteRenderer _backPlace1;
        [SerializeField]
        [Header("Content:")]
        private Sprite[] _backs;

        [SerializeField]
        private GameObject[] _nodesPanelsGO;

        [SerializeField]
        private RectTransform[] _nodesPanels;

        [SerializeField]
        private NodeController[] _levelNodes;
        [SerializeField]
        private LockerController[] _contentLockers;

        [SerializeField]
        private GameObject[] _stuffGO;
        [SerializeField]
        private RectTransform[] _stuffPanels;
        
        /// <summary>
        /// Depth from camera to canvas, used so view edges are measured on the canvas plane.
        /// </summary>
        private float _distanceToCanvas;
        private Vector3 _defaultPos;
        /// <summary>
        /// Target offset of the map from its start position; gestures change this one.
        /// </summary>
        private Vector2 _virtualPos;
        /// <summary>
        /// Offset actually applied to the map, eased toward _virtualPos.
        /// </summary>
        private Vector2 _lerpedPos;

        /// <summary>
        /// World-space edges of what the camera sees, refreshed whenever the size changes.
        /// </summary>
        private float _visionLeft;
        private float _visionRight;
        private float _visionTop;
        private float _visionBottom;

        /// <summary>
        /// Stopper positions re-read after each move, because the stoppers move with the map.
        /// </summary>
        private float _canvasStopperLeft;
        private float _canvasStopperRight;
        private float _canvasStopperBottom;
        private float _canvasStopperTop;

        private float _switchPropsDetector;

        private int _currentLocation;

        private int _numLocations;

        /// <summary>
        /// This frame's movement step; it becomes the glide velocity and is added to the stored
        /// stoppers to estimate where they sit after the step.
        /// </summary>
        private Vector2 _deltaPos;

        private ScrollType _scrollType;
        private ZoomType _zoomType;

        private const float DefaultCameraSize = 9f;

        public void Initialize(EasyTouchInputManager inputManager)
        {
            _inputManager = inputManager;

            _inputManager.OnDoubleTap += InputManager_DoubleTap;            

            _inputManager.OnSwipeStart += InputManager_SwipeStart;
            _inputManager.OnSwipe += InputManager_Swipe;
            _inputManager.OnSwipeEnd += InputManager_SwipeEnd;

            _inputManager.OnPinchIn += InputManager_PinchIn;
            _inputManager.OnPinchOut += InputManager_PinchOut;
            _inputManager.OnPinchEnd += InputManager_PinchEnd;
        }

        public void Release()
        {
            _inputManager.OnDoubleTap -= InputManager_DoubleTap;

            _inputManager.OnSwipeStart -= InputManager_SwipeStart;
            _inputManager.OnSwipe -= InputManager_Swipe;
            _inputManager.OnSwipeEnd -= InputManager_SwipeEnd;

            _inputManager.OnPinchIn -= InputManager_PinchIn;
            _inputManager.OnPinchOut -= InputManager_PinchOut;
            _inputManager.OnPinchEnd -= InputManager_PinchEnd;

            _inputManager = null;
        }

        private void Start()
        {
            // The default size 9 is clamped too, so limits that exclude it are still respected.
            _cameraSize = Mathf.Clamp(DefaultCameraSize, _minCameraSize, _maxCameraSize);
            _defaultPos = _map.transform.position;

            _virtualPos = Vector2.zero;

            if (_mapCamera != null)
            {
                _mapCamera.orthographicSize = _cameraSize;
                _distanceToCanvas = _map.transform.position.z - _mapCamera.transform.position.z;
            }

            // _stuffGO is indexed with the same i, so it must be at least as long as
            // _nodesPanelsGO.
            for (int i = 0; i < _nodesPanelsGO.Length; i++)
            {
                _nodesPanelsGO[i].SetActive(false);
                _stuffGO[i].SetActive(false);
            }

            _currentLocation = 0;
            // The number of locations comes from the backgrounds, so the panel and stuff arrays
            // need one entry per background.
            _numLocations = _backs.Length;
            _scrollType = ScrollType.Idle;
            _zoomType = ZoomType.Idle;

            // Panels are placed before view range and stoppers are read, and ApplyScroll needs all
            // three.
            ChangeLocations();
            CalculateViewRange();
            CalculateStopers();
            ApplyScroll();
        }

        public void SetCameraSize(float size)
        {
            if(_mapCamera == null)
            {
                return;
            }

            float tempSize = size;
            // Zero or negative means the default size; e.g. 0 gives 9, and 20 is clamped to 10.
            if (size <= Mathf.Epsilon)
            {
                tempSize = DefaultCameraSize;
            }
            tempSize = Mathf.Clamp(tempSize, _minCameraSize, _maxCameraSize);

            // The pinch target and its smoothed size start from the new size too.
            _cameraSize = tempSize;
            _lerpedCameraSize = tempSize;
            _mapCamera.orthographicSize = tempSize;
            CalculateViewRange();
            ApplyScroll();

        }

        private void CalculateStopers()
        {
            Vector3 tempStopPos = _leftStopper.position;
            _canvasStopperLeft = tempStopPos.x;
            _canvasStopperBottom = tempStopPos.y;
            tempStopPos = _RightStopper.position;
            _canvasStopperRight = tempStopPos.x;
            _canvasStopperTop = tempStopPos.y;

            _switchPropsDetector = _SwitchPropsDetector.position.y;
        }

        private void CalculateViewRange()
        {

            if (_mapCamera == null)
            {
                return;
            }

            // Viewport corners (0,0) and (1,1) at canvas depth give the bottom-left and top-right
            // world points.
            Vector3 tempPos = new Vector3(0f, 0f, _distanceToCanvas);
            Vector3 tempWordPos = _mapCamera.ViewportToWorldPoint(tempPos);
            _visionLeft = tempWordPos.x;
            _visionBottom = tempWordPos.y;

            tempPos.x = 1f;
            tempPos.y = 1f;
            tempWordPos = _mapCamera.ViewportToWorldPoint(tempPos);
            _visionRight = tempWordPos.x;
            _visionTop = tempWordPos.y;
        }

        private void InputManager_DoubleTap(Gesture gesture)
        {
            if (_mapCamera == null)
            {
                return;
            }

            // Back to the default size within the zoom limits, which the next pinch starts from.
            _cameraSize = Mathf.Clamp(DefaultCameraSize, _minCameraSize, _maxCameraSize);
            _lerpedCameraSize = _cameraSize;
            _mapCamera.orthographicSize = _cameraSize;
            CalculateViewRange();
            ApplyScroll();
        }

        private void InputManager_SwipeStart(Gesture gesture)
        {
        }

        /// <summary>
        /// Glide starts from where the map is actually shown, dropping any target it had not
        /// reached; the last Scroll step in _deltaPos becomes the glide speed.
        /// </summary>
        private void InputManager_SwipeEnd(Gesture gesture)
        {
            _scrollType = ScrollType.Glide;
            _virtualPos = _lerpedPos;
        }

        private void InputManager_Swipe(Gesture gesture)
        {
            // Only the target moves here; UpdateScroll eases the shown position toward it.
            Vector2 delta = ScaleDelta(gesture.deltaPosition);
            _virtualPos.x += delta.x;
            _virtualPos.y += delta.y;
            _scrollType = ScrollType.Scroll;
        }
        private void InputManager_PinchIn(Gesture gesture)
        {
            // Scaled by frame time, so the same pinch changes the size less on faster frames;
            // PinchIn raises the size and PinchOut lowers it.
            float delta = Time.deltaTime * gesture.deltaPinch * _sensitivityZoom;
            _cameraSize += delta;

            _cameraSize = Mathf.Clamp(_cameraSize, _minCameraSize, _maxCameraSize);
            _zoomType = ZoomType.Zoom;
        }

        private void InputManager_PinchOut(Gesture gesture)
        {
            float delta = Time.deltaTime * gesture.deltaPinch * _sensitivityZoom;
            _cameraSize -= delta;

            _cameraSize = Mathf.Clamp(_cameraSize, _minCameraSize, _maxCameraSize);
            _zoomType = ZoomType.Zoom;
        }

        private void InputManager_PinchEnd(Gesture gesture)
        {
        }

        /// <summary>
        /// Step length below which a glide counts as stopped.
        /// </summary>
        private const float _epcilonGlideStop = 0.004f;

        private void ApplyScroll()
        {
            // If the estimated left stopper sits right of the view's left edge, the map shifts so
            // they meet; e.g. stopper at -8 and view edge at -9 shift it by -1. The target snaps
            // along so the next frame does not pull back.
            if (_visionLeft < _canvasStopperLeft + _deltaPos.x)
            {
                _lerpedPos.x -= _canvasStopperLeft + _deltaPos.x - _visionLeft;
                _virtualPos.x = _lerpedPos.x;
            }

            if (_visionRight > _canvasStopperRight + _deltaPos.x)
            {
                _lerpedPos.x += _visionRight - _canvasStopperRight - _deltaPos.x;
                _virtualPos.x = _lerpedPos.x;
            }

            // Vertical limits apply only at the bottom location and the top one; zeroing the
            // vertical step ends any vertical glide against them.
            if (_currentLocation == 0 && _visionBottom < _canvasStopperBottom + _deltaPos.y)
            {
                _lerpedPos.y -= _canvasStopperBottom + _deltaPos.y - _visionBottom;
                _virtualPos.y = _lerpedPos.y;
                _deltaPos.y = 0f;
            }
            if (_currentLocation == _numLocations - 1 && _visionTop > _canvasStopperTop + _deltaPos.y)
            {
                _lerpedPos.y += _visionTop - _canvasStopperTop - _deltaPos.y;
                _virtualPos.y = _lerpedPos.y;
                _deltaPos.y = 0f;
            }

            if (_currentLocation > 0)
            {
                // The previous location's content is shown only while the view reaches below the
                // detector line.
                _nodesPanelsGO[_currentLocation - 1].SetActive(_visionBottom < _switchPropsDetector + _deltaPos.y);
                _stuffGO[_currentLocation - 1].SetActive(_visionBottom < _switchPropsDetector + _deltaPos.y);

                // Once the view bottom passes below the bottom stopper, the map steps down one
                // location and both offsets shift by the stopper span to follow the panels that
                // ChangeLocations moved.
                if (_visionBottom < _canvasStopperBottom + _deltaPos.y)
                {
                    _currentLocation -= 1;
                    ChangeLocations();

                    _lerpedPos.y -= (_canvasStopperTop - _canvasStopperBottom);
                    _virtualPos.y -= _canvasStopperTop - _canvasStopperBottom;
                }
            }

            // Stepping up happens only once the whole view is above the top stopper, which gives a
            // gap between the down and up switch points.
            if (_currentLocation < _numLocations - 1 && _visionBottom > _canvasStopperTop + _deltaPos.y)
            {
                _currentLocation += 1;
                ChangeLocations();

                _lerpedPos.y += (_canvasStopperTop - _canvasStopperBottom);
                _virtualPos.y += _canvasStopperTop - _canvasStopperBottom;
            }
            
            _map.transform.position = new Vector3(_defaultPos.x + _lerpedPos.x, _defaultPos.y + _lerpedPos.y, _defaultPos.z);

            // Stoppers moved with the map, so they are re-read for the next frame's estimate.
            CalculateStopers();
        }

        /// <summary>
        /// Moves the map by the negated offset at once; e.g. pos (3,5) shifts it by (-3,-5).
        /// Because the shown position equals the target, later Scroll frames take zero steps.
        /// </summary>
        public void SetMapPos(Vector3 pos)
        {
            _scrollType = ScrollType.Scroll;
            _deltaPos.x = -pos.x;
            _deltaPos.y = -pos.y;
            _virtualPos.x += _deltaPos.x;
            _virtualPos.y += _deltaPos.y;
            _lerpedPos = _virtualPos;
            ApplyScroll();
        }

        /// <summary>
        /// Swaps panels and backgrounds only; the map offset and stoppers stay as they are until
        /// the next ApplyScroll.
        /// </summary>
        public void SetLocation(int loc)
        {
            _currentLocation = loc;
            ChangeLocations();
        }

        private void ChangeLocations()
        {
            _backPlace0.sprite = _backs[_currentLocation];

            for (int i = 0; i < _nodesPanelsGO.Length; i++)
            {
                // Active window is the current location and its neighbours; e.g. location 2 keeps
                // panels 1, 2 and 3.
                bool isActive = i >= _currentLocation - 1 && i <= _currentLocation + 1;
                _nodesPanelsGO[i].SetActive(isActive);
                _stuffGO[i].SetActive(isActive);
            }

            if (_currentLocation > 0)
            {
                _nodesPanels[_currentLocation - 1].anchoredPosition = new Vector2(0, -2048f);
                _stuffPanels[_currentLocation - 1].anchoredPosition = new Vector2(0, -2048f);
            }

            _nodesPanels[_currentLocation].anchoredPosition = Vector2.zero;
            _stuffPanels[_currentLocation].anchoredPosition = Vector2.zero;

            // On the last location _backPlace1 keeps whatever sprite it had before.
            if (_currentLocation < _numLocations - 1)
            {
                _backPlace1.sprite = _backs[_currentLocation + 1];

                _nodesPanels[_currentLocation + 1].anchoredPosition = new Vector2(0, 2048f);
                _stuffPanels[_currentLocation + 1].anchoredPosition = new Vector2(0, 2048f);
            }

            if(OnChangeLocation != null)
            {
                OnChangeLocation(_currentLocation);
            }
        }      


        private Vector2 ScaleDelta(Vector2 delta)
        {
            Vector2 result;
            // Both axes are divided by screen height so horizontal and vertical drags move at one
            // rate; e.g. 108 px on a 1080 px screen gives 0.1, then ×10 gives 1 unit at
            // sensitivity 1.
            result.y = delta.y / Screen.height;
            result.x = delta.x / Screen.height;
            return result * 10 * _sensitivityScroll;
        }

        private void LateUpdate()
        {
            // Scroll runs before zoom; each ends in ApplyScroll when active.
            UpdateScroll();
            UpdateZoom();
        }

        private void UpdateScroll()
        {
            float deltaTime = Time.deltaTime;

            switch (_scrollType)
            {
                case ScrollType.Glide:
                {
                    // Each frame the step shrinks by the fraction rate × frame time, about 3.7% at
                    // 60 fps with 2.2.
                    _deltaPos = Vector2.Lerp(_deltaPos, Vector2.zero, _filterGlide * deltaTime);
                    if(_deltaPos.magnitude < _epcilonGlideStop)
                    {
                        _deltaPos = Vector2.zero;
                        _scrollType = ScrollType.Idle;
                    }
                        // In a glide the shown position and target move together, with no extra
                        // easing.
                        _virtualPos.x += _deltaPos.x;
                        _virtualPos.y += _deltaPos.y;
                        _lerpedPos = _virtualPos;

                        ApplyScroll();
                    break;
                }
                case ScrollType.Scroll:
                {
                    Vector2 tempPos = _lerpedPos;
                    // Covers rate × frame time of the remaining distance, about 15% per frame at
                    // 60 fps with 9. This state has no exit here and lasts until a swipe ends.
                    _lerpedPos = Vector2.Lerp(_lerpedPos, _virtualPos, _filterScroll * deltaTime);
                    _deltaPos = new Vector2(_lerpedPos.x - tempPos.x, _lerpedPos.y - tempPos.y);
                    ApplyScroll();
                    break;
                }
            }
        }

        private void UpdateZoom()
        {
            float deltaTime = Time.deltaTime;

            switch(_zoomType)
            {
                case ZoomType.Zoom:
                    {
                        // Eases toward the target; within 0.01 it snaps and zooming stops.
                        _lerpedCameraSize = Mathf.Lerp(_lerpedCameraSize, _cameraSize, _filterZoom * deltaTime);
                        _lerpedCameraSize = Mathf.Clamp(_lerpedCameraSize, _minCameraSize, _maxCameraSize);
                        if (Mathf.Abs(_lerpedCameraSize - _cameraSize) < 0.01f)
                        {
                            _lerpedCameraSize = _cameraSize;
                            _zoomType = ZoomType.Idle;

                        }

                        if(_mapCamera != null)
                        {
                            _mapCamera.orthographicSize = _lerpedCameraSize;
                        }
                        

                        // View edges change with the size, so the limits are checked again.
                        CalculateViewRange();
                        ApplyScroll();
                    }
                    break;
            }
        }
        /// <summary>
        /// Returns the serialized array itself, so writes by callers change the map's own list.
        /// </summary>
        public LockerController[] Lockers {
            get
            {
                return _contentLockers;
            }
        }
        public NodeController[] Nodes
        {
            get
            {
                return _levelNodes;
            }
        }

        public int CurrentLocation
        {
            get
            {
                return _currentLocation;
            }
        }

        public Camera Camera
        {
            get
            {
                return _mapCamera;
            }
        }
    }
}
