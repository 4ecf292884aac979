using System.Collections.Generic;
using Modules.App.Data.Tips;
using Modules.App.Models.Base;

namespace Modules.App.Models
{
    /// <summary>
    /// Holds the gameplay tips, given by their text keys. The list is null until it is assigned.
    /// </summary>
    public class TipsModel : ModelBase
    {
        private List<Tip> _tips;

        public TipsModel()
        {
        }

        public List<Tip> Tips
        {
            get
            {
                return _tips;
            }
            set
            {
                _tips = value;
            }
        }
    }
}
