using System.Collections.Generic;
using Modules.App.Data.RateUs;
using Modules.App.Models.Base;

namespace Modules.App.Models
{
    /// <summary>
    /// Holds the levels after which the rate-us prompt may be offered, and whether the lobby has
    /// to offer it now. The level list is null until it is assigned.
    /// </summary>
    public class RateUsModel : ModelBase
    {
        private List<RateUsLevel> _rateUsLevels;
        private bool _isNeedRateUs;

        public RateUsModel()
        {
        }

        public List<RateUsLevel> RateUsLevels
        {
            get
            {
                return _rateUsLevels;
            }
            set
            {
                _rateUsLevels = value;
            }
        }

        public bool IsNeedRateUs
        {
            get
            {
                return _isNeedRateUs;
            }
            set
            {
                _isNeedRateUs = value;
            }
        }
    }
}
