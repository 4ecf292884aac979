// Stands in for Spine's Spine.EventData (the Spine runtime is not here): an event as the skeleton data defines it.
namespace Spine
{
    public class EventData
    {
        public EventData(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }
    }
}
