// Stands in for Spine's Spine.Animation (the Spine runtime is not here): only what the stand-in plays, the
// animation's name, its duration in seconds and its event keys. Nothing is drawn.
using System.Collections.Generic;

namespace Spine
{
    public class Animation
    {
        public Animation(string name, float duration, params Event[] events)
        {
            Name = name;
            Duration = duration;
            Events = new List<Event>(events);
        }

        public string Name { get; private set; }

        public float Duration { get; private set; }

        public List<Event> Events { get; private set; }
    }
}
