/*
 * One friend's result on one level: stars, score, moves and completion state.
 */
namespace Modules.App.Services.Network.Data
{
    public class FriendProgress
    {
        public int id;
        public int user_id;
        public int level_id;
        public int stars;
        public int score;
        public int moves;
        public int comletion_state;
    }
}
