/*
 * Values describing one level attempt: user, level, stars, score, moves and completion state.
 */
namespace Modules.App.Services.Network.Data
{
    public class LevelArgs
    {
        public int UserId;
        public int Levelid;
        public int Stars;
        public int Score;
        public int Moves;
        public int CompletionState;
    }
}
