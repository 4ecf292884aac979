/*
 * Gift record linking an id, a friend and a reward.
 */
using Modules.App.Data.Rewards;
using Modules.App.Data.Users;

namespace Modules.App.Data.Gifts
{
    public class Gift
    {
        public string Id;
        public Friend Friend;
        public Reward Reward;
    }
}
