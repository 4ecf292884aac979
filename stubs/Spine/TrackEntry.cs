// Stands in for Spine's Spine.TrackEntry (the Spine runtime is not here): the animation playing on one track.
namespace Spine
{
    public class TrackEntry
    {
        internal TrackEntry(Animation animation, bool loop)
        {
            Animation = animation;
            Loop = loop;
        }

        public Animation Animation { get; private set; }

        public bool Loop { get; set; }

        /// <summary>
        /// Seconds the animation has played.
        /// </summary>
        public float Time { get; internal set; }

        internal float LastTime = -1f;
    }
}
