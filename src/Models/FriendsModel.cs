using System.Collections.Generic;
using Modules.App.Data.Levels;
using Modules.App.Data.Users;
using Modules.App.Models.Base;
using Modules.App.Services.Network.Data;

namespace Modules.App.Models
{
    /// <summary>
    /// Holds the player's messenger friends keyed by their messenger id (Friend.Id), the friends'
    /// leaderboard of each level as the server last sent it, and the player's own entry for those
    /// leaderboards. AppContextInject exposes it as FriendModel.
    /// </summary>
    public class FriendsModel : ModelBase
    {
        private const int FirstScoresCount = 10;

        private Dictionary<string, Friend> _friends;
        private Dictionary<int, List<LevelScore>> _leaderboards;
        private Friend _currentPlayer;

        public FriendsModel()
        {
            _friends = new Dictionary<string, Friend>();
            _leaderboards = new Dictionary<int, List<LevelScore>>();
            _currentPlayer = new Friend();
        }

        public Dictionary<string, Friend> Friends
        {
            get
            {
                return _friends;
            }
            set
            {
                _friends = value;
            }
        }

        /// <summary>
        /// The player as a Friend, so the player's score can sit in a leaderboard.
        /// </summary>
        public Friend CurrentPlayer
        {
            get
            {
                return _currentPlayer;
            }
        }

        /// <summary>
        /// A friend with the same messenger id is replaced.
        /// </summary>
        public void AddFriend(Friend friend)
        {
            _friends[friend.Id] = friend;
        }

        public bool HasFriend(string id)
        {
            return id != null && _friends.ContainsKey(id);
        }

        /// <summary>
        /// The friend with that messenger id, or null.
        /// </summary>
        public Friend GetFriend(string id)
        {
            Friend friend;
            _friends.TryGetValue(id, out friend);
            return friend;
        }

        /// <summary>
        /// The friend with that server user id, or null.
        /// </summary>
        public Friend GetFriendByUserId(string userId)
        {
            foreach (KeyValuePair<string, Friend> kvp in _friends)
            {
                if (kvp.Value.UserId == userId)
                {
                    return kvp.Value;
                }
            }
            return null;
        }

        /// <summary>
        /// Messenger ids of the friends that have no server user id yet, i.e. that still have to
        /// be registered on the server.
        /// </summary>
        public string[] GetFriendsIdWithouServerId()
        {
            List<string> ids = new List<string>();
            foreach (KeyValuePair<string, Friend> kvp in _friends)
            {
                if (string.IsNullOrEmpty(kvp.Value.UserId))
                {
                    ids.Add(kvp.Key);
                }
            }
            return ids.ToArray();
        }

        /// <summary>
        /// Keeps the level's leaderboard, highest score first, replacing an older one.
        /// </summary>
        public void AddLeaderboard(int numberLevel, List<LevelScore> scores)
        {
            _leaderboards[numberLevel] = scores;
        }

        /// <summary>
        /// A new list with the top 10 of the level's leaderboard, or null when none was loaded for
        /// the level, so the caller asks the server.
        /// </summary>
        public List<LevelScore> GetFirst10Scores(int numberLevel)
        {
            List<LevelScore> scores;
            if (!_leaderboards.TryGetValue(numberLevel, out scores))
            {
                return null;
            }

            int count = scores.Count < FirstScoresCount ? scores.Count : FirstScoresCount;
            return scores.GetRange(0, count);
        }

        /// <summary>
        /// The friends on the level's leaderboard that the new score beats and the last score did
        /// not: lastScore &lt;= friend's score &lt; newScore. Null when no leaderboard was loaded for
        /// the level.
        /// </summary>
        public List<Friend> GetBeatedFriends(int numberLevel, int newScore, int lastScore)
        {
            List<LevelScore> scores;
            if (!_leaderboards.TryGetValue(numberLevel, out scores))
            {
                return null;
            }

            List<Friend> friends = new List<Friend>();
            for (int i = 0, cache = scores.Count; i < cache; i++)
            {
                LevelScore score = scores[i];
                if (score.NumberScore >= lastScore && score.NumberScore < newScore)
                {
                    friends.Add(score.Friend);
                }
            }
            return friends;
        }

        /// <summary>
        /// Ends the gift and invite cooldowns whose client deadline (GiftTimestampClient,
        /// IntiteTimestampClient) has passed at currentTime.
        /// </summary>
        public void UpdateTimeForFriends(long currentTime)
        {
            foreach (KeyValuePair<string, Friend> kvp in _friends)
            {
                Friend friend = kvp.Value;
                if (friend.GiftTimestampClient > 0 && friend.GiftTimestampClient <= currentTime)
                {
                    friend.GiftTimestampClient = 0;
                }

                if (friend.IntiteTimestampClient > 0 && friend.IntiteTimestampClient <= currentTime)
                {
                    friend.IntiteTimestampClient = 0;
                }
            }
        }

        /// <summary>
        /// Recomputes the client deadlines from the server's clock, as the friend sync does: the
        /// time still to wait is the cooldown less the time since the friend's gift or invite on
        /// the server, counted from currentTime; 0 once the cooldown is over. Both times are in the
        /// units of the friends' timestamps.
        /// </summary>
        public void UpdateTimeForFriends(long currentTime, long timeFromServer)
        {
            foreach (KeyValuePair<string, Friend> kvp in _friends)
            {
                Friend friend = kvp.Value;

                long giftLeft = ConstantStatic.SocialGiftTimeStamp - (timeFromServer - friend.GiftTimestamp);
                friend.GiftTimestampClient = giftLeft > 0 ? currentTime + giftLeft : 0;

                long inviteLeft = ConstantStatic.SocialInviteTimeStamp - (timeFromServer - friend.InviteTimestamp);
                friend.IntiteTimestampClient = inviteLeft > 0 ? currentTime + inviteLeft : 0;
            }
        }
    }
}
