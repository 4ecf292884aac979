/*
 * Moves a sprite cloud leftward through its parent's local space and recycles it at the right edge
 * with a new random look. Start places it at a random x along the span. Update then moves it each
 * frame, and once it passes the left edge, puts it back near the right edge and calls SetUpCloud
 * to pick the sprite, alpha, speed, height, scale and flip again.
 */
using UnityEngine;

namespace Modules.Map
{
    public class FreeClouds : MonoBehaviour
    {
        [SerializeField]
        private SpriteRenderer _spriteRenderer;
        [SerializeField]
        private Sprite[] _clouds;

        /// <summary>
        /// Working copy of the local position; Update edits it and writes it back to the transform
        /// every frame.
        /// </summary>
        private Vector3 _position;
        private float _speed = 30f;
        /// <summary>
        /// Height recorded at Start, so each re-roll varies around the placed height instead of
        /// drifting away from it.
        /// </summary>
        private float _startY;
        private Vector3 _defScale;        

        private const float Edge = -1350f;
        private const float DeltaY = 90f;
        private const float DeltaX = 250f;
        private const float DeltaScale = 15f;
        private const float DeltaScaleDelta = 3f;

        private void Start()
        {
            _position = transform.localPosition;
            _defScale = transform.localScale;
            _startY = _position.y;
            _position.x = Random.Range(Edge, 1350f);
            SetUpCloud();
            transform.localPosition = _position;
        }

        private void SetUpCloud()
        {
            // With no sprites or no renderer the cloud keeps speed 30, its placed height and its
            // original scale, and only drifts.
            if (_clouds.Length == 0 || _spriteRenderer == null)
            {
                return;
            }

            int idx = Random.Range(0, _clouds.Length);
            _spriteRenderer.sprite = _clouds[idx];

            Color col = _spriteRenderer.color;
            col.a = Random.Range(0.7f, 0.84f);
            _spriteRenderer.color = col;

            _speed = Random.Range(28f, 36f);
            _position.y = _startY + Random.Range(-DeltaY, DeltaY);

            float delta = Random.Range(-DeltaScale, DeltaScale);
            // Both axes share one random offset and y alone gets up to ±3 more; e.g. a default
            // scale of (100,100), delta 10 and extra -2 give (110,108,1).
            Vector3 newScale = new Vector3(_defScale.x + delta, _defScale.y + delta + Random.Range(-DeltaScaleDelta, DeltaScaleDelta), 1f);
            transform.localScale = newScale;

            _spriteRenderer.flipX = Random.Range(0, 2) > 0;
        }

        private void Update()
        {
            _position.x -= Time.deltaTime * _speed;
            if (_position.x < Edge)
            {
                // Reentry x lands anywhere from 1100 to 1600, so recycled clouds do not all
                // reappear at one spot.
                _position.x = 1350f + Random.Range(-DeltaX, DeltaX);
                SetUpCloud();
            }
            transform.localPosition = _position;
        }
    }
}
