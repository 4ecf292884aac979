using System.Collections.Generic;
using Modules.App.Data.Gifts;
using Modules.App.Models.Base;

namespace Modules.App.Models
{
    /// <summary>
    /// Holds the gifts friends have sent the player and not yet accepted, and the gift being
    /// accepted.
    /// </summary>
    public class GiftsModel : ModelBase
    {
        private List<Gift> _incomingGifts;
        private Gift _currentGift;

        public GiftsModel()
        {
            _incomingGifts = new List<Gift>();
        }

        public List<Gift> IncomingGifts
        {
            get
            {
                return _incomingGifts;
            }
        }

        public int IncomingGiftsCount
        {
            get
            {
                return _incomingGifts.Count;
            }
        }

        public Gift CurrentGift
        {
            get
            {
                return _currentGift;
            }
            set
            {
                _currentGift = value;
            }
        }

        /// <summary>
        /// The incoming gift with that id, or null.
        /// </summary>
        public Gift GetGiftById(string id)
        {
            for (int i = 0, cache = _incomingGifts.Count; i < cache; i++)
            {
                Gift gift = _incomingGifts[i];
                if (gift.Id == id)
                {
                    return gift;
                }
            }
            return null;
        }

        public void RemoveGift(Gift gift)
        {
            _incomingGifts.Remove(gift);
        }
    }
}
