// Stands in for the deltaDNA SDK's DeltaDNA.GameEvent (the SDK is not here): a named event with its parameters.
using System.Collections.Generic;

namespace DeltaDNA
{
    public class GameEvent
    {
        public GameEvent(string name)
        {
            Name = name;
            Parameters = new Dictionary<string, object>();
        }

        public string Name { get; private set; }

        public Dictionary<string, object> Parameters { get; private set; }

        public GameEvent AddParam(string key, object value)
        {
            Parameters[key] = value;
            return this;
        }
    }
}
