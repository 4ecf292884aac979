// Stand-in for the match-3 core (Modules.Game): a task the core runs on the board. The stand-in has
// no board and runs none.
namespace Modules.Game.Core.Controller.Task.Base
{
    public class TaskBase
    {
        public int Label { get; protected set; }
    }
}
