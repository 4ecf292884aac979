/*
 * A friend link between two users, with gift and invite timestamps and counts plus the
 * is_playing_game integer.
 */
namespace Modules.App.Services.Network.Data
{
    public class FriendItem
    {
        public int id;
        public int user_id;
        public int friend_user_id;
        public string friend_viber_id;
        public int is_playing_game;
        public long gift_timestamp;
        public int gift_count;
        public long invite_timestamp;
        public int invite_count;
        public string viber_id;
    }
}
