using System.Collections.Generic;
using Modules.App.Data.Socials;
using Modules.App.Models.Base;

namespace Modules.App.Models
{
    /// <summary>
    /// Holds the social experience items from static data, grouped by social level and also as a
    /// flat array.
    /// </summary>
    public class SocialModel : ModelBase
    {
        private SocialLevels _socialLevels;
        private SocialItem[] _items;

        public SocialModel()
        {
            _socialLevels = new SocialLevels();
        }

        public SocialItem[] Items
        {
            get
            {
                return _items;
            }
            set
            {
                _items = value;
            }
        }

        /// <summary>
        /// Forgets every grouped item, so static data applied again does not add items twice.
        /// </summary>
        public void Reset()
        {
            _socialLevels = new SocialLevels();
            _items = null;
        }

        /// <summary>
        /// Appends the item to its social level; items keep the order they are added in, so the
        /// last one added to a level is that level's threshold.
        /// </summary>
        public void AddItemWithLevel(int socialLevel, SocialItem item)
        {
            List<SocialItem> items = _socialLevels.GetLevel(socialLevel);
            if (items == null)
            {
                items = new List<SocialItem>();
                _socialLevels.Levels.Add(socialLevel, items);
            }

            items.Add(item);
        }

        /// <summary>
        /// The items of that social level, or null for a level static data does not have.
        /// </summary>
        public List<SocialItem> GetLevel(int socialLevel)
        {
            return _socialLevels.GetLevel(socialLevel);
        }
    }
}
