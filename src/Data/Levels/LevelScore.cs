/*
 * Orders level scores highest first and breaks ties by friend name in ascending order, so a sorted
 * list reads as a leaderboard.
 */
using System;
using Modules.App.Data.Users;

namespace Modules.App.Data.Levels
{
    public class LevelScore: IComparable<LevelScore>
    {
        public int NumberScore;
        public Friend Friend;
        
        /// <summary>
        /// Example: with scores 100 and 80, 80.CompareTo(100) is negative for the 100 entry, so it
        /// sorts first. A null other returns 1, so nulls sort before real entries.
        /// </summary>
        public int CompareTo(LevelScore other)
        {
            int res = 1;
            
            if (other == null)
            {
                return res;
            }
                
            res = other.NumberScore.CompareTo(NumberScore);
            if (res == 0)
            {
                res = Friend.Name.CompareTo(other.Friend.Name);
            }
            return res;
        }
    }
}
