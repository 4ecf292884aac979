// Stands in for Spine's Spine.Event (the Spine runtime is not here): an event key of an animation, fired when
// the animation's time passes Time.
namespace Spine
{
    public class Event
    {
        public Event(float time, EventData data)
        {
            Time = time;
            Data = data;
        }

        public float Time { get; private set; }

        public EventData Data { get; private set; }
    }
}
