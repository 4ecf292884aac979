// Stands in for the deltaDNA SDK's logging level (DeltaDNA.Logger.Level; the SDK is not here). The game's copy of the
// SDK has DeltaDNA.Logger as a namespace.
namespace DeltaDNA.Logger
{
    public enum Level
    {
        WARNING
    }
}
