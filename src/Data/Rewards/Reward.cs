/*
 * Reward record: what action earned it, the resource granted, display texts, a tag, and the time
 * received as a long.
 */
using Modules.App.Data.Resources;
using Modules.App.Data.Users;

namespace Modules.App.Data.Rewards
{
    public class Reward
    {
        public int Id;
        public RewardForActionType RewardForAction;
        public VirtualResource Resource;
        public string Title;
        public string Description;
        public string Tag;
        public long TimeReceived;
    }
}
