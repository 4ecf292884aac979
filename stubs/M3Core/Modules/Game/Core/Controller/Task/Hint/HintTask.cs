// Stand-in for the match-3 core (Modules.Game): the tasks that show a hint.
// The stand-in has no board and runs none; the type is here because the app's usings name its namespace.
using Modules.Game.Core.Controller.Task.Base;

namespace Modules.Game.Core.Controller.Task.Hint
{
    public class HintTask : TaskBase
    {
    }
}
