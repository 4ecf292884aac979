// Stands in for Spine's Spine.AnimationState (the Spine runtime is not here), with the event shapes of the runtimes
// up to 3.4. SetAnimation puts the named animation on a track; Update (SkeletonAnimation calls it once a frame)
// advances every track, raising Event for each event key the animation's time passes and Complete each time the
// animation reaches its end: every cycle when it loops, once when it does not (it then holds its last frame).
// The animation is looked up in SkeletonData; one that is not there (or no data at all) plays DefaultDuration
// seconds and has no event keys.
namespace Spine
{
    public class AnimationState
    {
        public delegate void EventDelegate(AnimationState state, int trackIndex, Event e);

        public delegate void CompleteDelegate(AnimationState state, int trackIndex, int loopCount);

        public const float DefaultDuration = 1f;

        public event EventDelegate Event;

        public event CompleteDelegate Complete;

        /// <summary>
        /// The skeleton's animations; the skeleton files are not here, so the scene builder sets this.
        /// </summary>
        public SkeletonData SkeletonData;

        private readonly ExposedList<TrackEntry> _tracks = new ExposedList<TrackEntry>();

        public ExposedList<TrackEntry> Tracks
        {
            get
            {
                return _tracks;
            }
        }

        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            Animation animation = SkeletonData != null ? SkeletonData.FindAnimation(animationName) : null;
            if (animation == null)
            {
                animation = new Animation(animationName, DefaultDuration);
            }

            TrackEntry entry = new TrackEntry(animation, loop);
            _tracks.EnsureCount(trackIndex + 1);
            _tracks.Items[trackIndex] = entry;
            return entry;
        }

        public void Update(float delta)
        {
            for (int i = 0; i < _tracks.Count; i++)
            {
                TrackEntry entry = _tracks.Items[i];
                if (entry == null)
                {
                    continue;
                }

                float lastTime = entry.LastTime;
                float time = entry.Time + delta;
                entry.Time = time;
                entry.LastTime = time;

                float duration = entry.Animation.Duration;
                bool replaced = false;
                foreach (Event e in entry.Animation.Events.ToArray())
                {
                    bool passed = entry.Loop
                        ? Passes(time, e.Time, duration) > Passes(lastTime, e.Time, duration)
                        : lastTime < e.Time && e.Time <= time;
                    if (passed && Event != null)
                    {
                        Event(this, i, e);
                    }
                    // A handler that starts another animation on this track ends this one here.
                    if (_tracks.Items[i] != entry)
                    {
                        replaced = true;
                        break;
                    }
                }
                if (replaced)
                {
                    continue;
                }

                bool completed = entry.Loop
                    ? Passes(time, duration, duration) > Passes(lastTime, duration, duration)
                    : lastTime < duration && duration <= time;
                if (completed && Complete != null)
                {
                    Complete(this, i, duration > 0f ? (int)(time / duration) : 1);
                }
            }
        }

        /// <summary>
        /// How many times a looping animation's time has passed the key by the given time.
        /// </summary>
        private static int Passes(float time, float key, float duration)
        {
            if (time < key)
            {
                return 0;
            }
            return duration > 0f ? (int)((time - key) / duration) + 1 : 1;
        }
    }
}
