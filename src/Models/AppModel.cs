/*
 * Holds the current AppSettings: Initialize stores the instance, Settings returns it and Release
 * clears it, so Settings is null before Initialize and after Release.
 */
using Modules.App.Data.Settings;
using Modules.App.Models.Base;

namespace Modules.App.Models
{
    public class AppModel : ModelBase
    {
        private AppSettings _appSettings;
        
        public AppModel()
        {
        }

        public AppSettings Settings
        {
            get
            {
                return _appSettings;
            }
        }

        public void Initialize(AppSettings appSettings)
        {
            _appSettings = appSettings;
        }

        public void Release()
        {
            _appSettings = null;
        }
    }
}
