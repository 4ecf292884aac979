/*
 * Friend extends User with game, gift and invite state, and sorts by name.
 */
using System;

namespace Modules.App.Data.Users
{
    public class Friend : User, IComparable<Friend>
    {
        public bool IsAnonymous;
        public bool HasGame;
        public int FriendshipId;
        public bool isPlayingGame;
        public int Score;
        public int GiftCount;
        public long GiftTimestamp;
        public long GiftTimestampClient;
        public int InviteCount;
        public long InviteTimestamp;
        public long IntiteTimestampClient;
        
        /// <summary>
        /// Compares by Name only, with null sorting first; Score plays no part, unlike the
        /// score-first order in LevelScore.
        /// </summary>
        public int CompareTo(Friend other)
        {
            if (other == null)
            {
                return 1;
            }
            return Name.CompareTo(other.Name);
        }
    }
}
