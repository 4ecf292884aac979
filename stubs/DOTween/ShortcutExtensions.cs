// Stands in for DOTween's DG.Tweening.ShortcutExtensions (the plug-in is not here): the tween shortcuts on
// Unity components that the game calls.
using UnityEngine;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        /// <summary>
        /// Moves the transform's local position along the path; see Tweener. The gizmo colour only draws the path in
        /// the editor.
        /// </summary>
        public static Tweener DOLocalPath(this Transform target, Vector3[] path, float duration, PathType pathType = PathType.Linear, PathMode pathMode = PathMode.Full3D, int resolution = 10, Color? gizmoColor = null)
        {
            return new Tweener(target, path, duration, pathType, resolution);
        }

        /// <summary>
        /// Plays the paused tweens of the target; gives how many were started.
        /// </summary>
        public static int DOPlay(this Component target)
        {
            return Tween.Play(target);
        }
    }
}
