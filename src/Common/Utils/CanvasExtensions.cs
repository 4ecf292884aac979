using UnityEngine;

namespace Common.Utils
{
    public static class CanvasExtensions
    {
        /// <summary>
        /// The RectTransform that every UI canvas has in place of a plain Transform.
        /// </summary>
        public static RectTransform rectTransform(this Canvas canvas)
        {
            return canvas.transform as RectTransform;
        }
    }
}
