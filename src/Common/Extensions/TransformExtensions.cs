using UnityEngine;

namespace Common.Extensions
{
    public static class TransformExtensions
    {
        /// <summary>
        /// Moves the transform to x and y in world space and keeps its z.
        /// </summary>
        public static void SetXY(this Transform transform, float x, float y)
        {
            transform.position = new Vector3(x, y, transform.position.z);
        }
    }
}
