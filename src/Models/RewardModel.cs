using System.Collections.Generic;
using Modules.App.Data.Rewards;
using Modules.App.Models.Base;

namespace Modules.App.Models
{
    /// <summary>
    /// Holds the rewards from static data (RewardsList), the rewards the server has granted the
    /// player but not yet paid out (PlayerRewardsList), and the reward on show.
    /// </summary>
    public class RewardModel : ModelBase
    {
        private List<Reward> _rewardsList;
        private List<Reward> _playerRewardsList;
        private Reward _currentReward;
        private bool _isNeedReward;

        public RewardModel()
        {
            _rewardsList = new List<Reward>();
            _playerRewardsList = new List<Reward>();
        }

        public List<Reward> RewardsList
        {
            get
            {
                return _rewardsList;
            }
            set
            {
                _rewardsList = value;
            }
        }

        public List<Reward> PlayerRewardsList
        {
            get
            {
                return _playerRewardsList;
            }
        }

        public Reward CurrentReward
        {
            get
            {
                return _currentReward;
            }
            set
            {
                _currentReward = value;
            }
        }

        /// <summary>
        /// Set by the reward check while the lobby loads; the lobby then shows CurrentReward.
        /// </summary>
        public bool IsNeedReward
        {
            get
            {
                return _isNeedReward;
            }
            set
            {
                _isNeedReward = value;
            }
        }

        /// <summary>
        /// The first static reward with that id, or null.
        /// </summary>
        public Reward GetRewardByID(int id)
        {
            return FindById(_rewardsList, id);
        }

        /// <summary>
        /// The first static reward given for that action, or null.
        /// </summary>
        public Reward GetRewardByActionType(RewardForActionType actionType)
        {
            for (int i = 0, cache = _rewardsList.Count; i < cache; i++)
            {
                Reward reward = _rewardsList[i];
                if (reward.RewardForAction == actionType)
                {
                    return reward;
                }
            }
            return null;
        }

        /// <summary>
        /// The first pending player reward with that id, or null.
        /// </summary>
        public Reward GetPlayerRewardById(int id)
        {
            return FindById(_playerRewardsList, id);
        }

        public void RemovePlayerReward(Reward reward)
        {
            _playerRewardsList.Remove(reward);
        }

        private Reward FindById(List<Reward> rewards, int id)
        {
            for (int i = 0, cache = rewards.Count; i < cache; i++)
            {
                Reward reward = rewards[i];
                if (reward.Id == id)
                {
                    return reward;
                }
            }
            return null;
        }
    }
}
