/*
 * Groups social items by level number in a dictionary that is created at construction, so Levels
 * is never null afterwards.
 */
using System.Collections.Generic;

namespace Modules.App.Data.Socials
{
    public class SocialLevels
    {
        public Dictionary<int, List<SocialItem>> Levels;
        
        public SocialLevels()
        {
            Levels = new Dictionary<int, List<SocialItem>>();
        }

        /// <summary>
        /// Returns null for an unknown level number instead of throwing as the dictionary indexer
        /// would.
        /// </summary>
        public List<SocialItem> GetLevel(int numberLevel)
        {
            if (Levels.ContainsKey(numberLevel))
            {
                return Levels[numberLevel];
            }
            return null;
        }
    }
}
