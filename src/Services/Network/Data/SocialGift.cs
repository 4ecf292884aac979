/*
 * A gift from one user to another with its timestamp, plus the sender's full UserModel.
 */
namespace Modules.App.Services.Network.Data
{
    public class SocialGift
    {
        public int id;
        public int sender_user_id;
        public int receiver_user_id;
        public long timestamp;
        // additional fields
        public UserModel sender_user_model;
    }
}
