/*
 * A user's tutorial record: completion state plus perma_spent_powerup_id and
 * perma_spent_powerup_count.
 */
namespace Modules.App.Services.Network.Data
{
    public class TutorialItem
    {
        public int id;
        public string user_id;
        public int tutorial_id;
        public int perma_spent_powerup_id;
        public int perma_spent_powerup_count;
        public int completion_state;
    }
}
