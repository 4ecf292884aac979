// Stands in for DOTween's DG.Tweening.TweenSettingsExtensions (the plug-in is not here): the chained callback setters.
namespace DG.Tweening
{
    public static class TweenSettingsExtensions
    {
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }

        /// <summary>
        /// The callback gets the index of each waypoint as it is reached; 0 is the start position.
        /// </summary>
        public static T OnWaypointChange<T>(this T t, TweenCallback<int> action) where T : Tween
        {
            t.onWaypointChange = action;
            return t;
        }
    }
}
