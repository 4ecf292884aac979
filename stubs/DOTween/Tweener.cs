// Stands in for DOTween's path tweener (DG.Tweening.TweenerCore<Vector3, Path, VectorOptions>, here a Tweener; the
// plug-in is not here). As in DOTween, the target's local position at creation becomes waypoint 0 and the given points
// follow; the target moves at constant speed along the path, whose length is measured with `resolution` steps per
// segment; OnWaypointChange reports each waypoint index as it is reached (0 on the first step).
using System;

using UnityEngine;

namespace DG.Tweening
{
    public class Tweener : Tween
    {
        #region Fields

        private readonly Transform _target;
        private readonly Vector3[] _wayPoints;
        private readonly PathType _pathType;

        // Per segment: the curve parameter and the path length from waypoint 0 at each step.
        private readonly float[][] _stepParams;
        private readonly float[][] _stepLengths;
        private readonly float _length;

        private int _lastWayPoint = -1;

        #endregion

        internal Tweener(Transform target, Vector3[] path, float duration, PathType pathType, int resolution)
            : base(target, duration)
        {
            _target = target;
            _pathType = pathType;

            _wayPoints = new Vector3[path.Length + 1];
            _wayPoints[0] = target.localPosition;
            Array.Copy(path, 0, _wayPoints, 1, path.Length);

            int segments = _wayPoints.Length - 1;
            int steps = Math.Max(resolution, 1);
            _stepParams = new float[segments][];
            _stepLengths = new float[segments][];

            float length = 0f;
            for (int i = 0; i < segments; i++)
            {
                _stepParams[i] = new float[steps + 1];
                _stepLengths[i] = new float[steps + 1];
                _stepLengths[i][0] = length;

                Vector3 previous = _wayPoints[i];
                for (int s = 1; s <= steps; s++)
                {
                    float t = (float)s / steps;
                    Vector3 point = Evaluate(i, t);
                    length += Distance(previous, point);
                    previous = point;

                    _stepParams[i][s] = t;
                    _stepLengths[i][s] = length;
                }
            }
            _length = length;
        }

        protected override void Apply(float position)
        {
            float distance = _length * position;
            int segments = _wayPoints.Length - 1;

            int wayPoint = 0;
            Vector3 point = _wayPoints[0];
            if (position >= 1f || segments == 0)
            {
                wayPoint = segments;
                point = _wayPoints[segments];
            }
            else
            {
                for (int i = 0; i < segments; i++)
                {
                    float[] lengths = _stepLengths[i];
                    if (distance > lengths[lengths.Length - 1] && i < segments - 1)
                    {
                        continue;
                    }

                    wayPoint = distance >= lengths[lengths.Length - 1] ? i + 1 : i;
                    point = Evaluate(i, ParamAt(i, distance));
                    break;
                }
            }

            _target.localPosition = point;

            while (_lastWayPoint < wayPoint)
            {
                _lastWayPoint++;
                if (onWaypointChange != null)
                {
                    onWaypointChange(_lastWayPoint);
                }
            }
        }

        private float ParamAt(int segment, float distance)
        {
            float[] lengths = _stepLengths[segment];
            float[] parameters = _stepParams[segment];
            for (int s = 1; s < lengths.Length; s++)
            {
                if (distance <= lengths[s])
                {
                    float span = lengths[s] - lengths[s - 1];
                    float part = span > 0f ? (distance - lengths[s - 1]) / span : 1f;
                    return parameters[s - 1] + (parameters[s] - parameters[s - 1]) * part;
                }
            }
            return 1f;
        }

        private Vector3 Evaluate(int segment, float t)
        {
            Vector3 p1 = _wayPoints[segment];
            Vector3 p2 = _wayPoints[segment + 1];
            if (_pathType == PathType.Linear)
            {
                return new Vector3(p1.x + (p2.x - p1.x) * t, p1.y + (p2.y - p1.y) * t, p1.z + (p2.z - p1.z) * t);
            }

            // Catmull-Rom through p1 and p2; the path's ends serve as their own outer control points.
            Vector3 p0 = _wayPoints[Math.Max(segment - 1, 0)];
            Vector3 p3 = _wayPoints[Math.Min(segment + 2, _wayPoints.Length - 1)];
            return new Vector3(
                CatmullRom(p0.x, p1.x, p2.x, p3.x, t),
                CatmullRom(p0.y, p1.y, p2.y, p3.y, t),
                CatmullRom(p0.z, p1.z, p2.z, p3.z, t));
        }

        private static float CatmullRom(float p0, float p1, float p2, float p3, float t)
        {
            float t2 = t * t;
            float t3 = t2 * t;
            return 0.5f * (2f * p1 + (p2 - p0) * t + (2f * p0 - 5f * p1 + 4f * p2 - p3) * t2 + (3f * p1 - p0 - 3f * p2 + p3) * t3);
        }

        private static float Distance(Vector3 a, Vector3 b)
        {
            float dx = b.x - a.x;
            float dy = b.y - a.y;
            float dz = b.z - a.z;
            return (float)Math.Sqrt(dx * dx + dy * dy + dz * dz);
        }
    }
}
