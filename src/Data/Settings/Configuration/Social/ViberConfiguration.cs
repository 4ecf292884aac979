/*
 * Serializable Viber settings: app id, permissions value, request and share URLs, and a key for
 * each of iOS and Android.
 */
using System;

namespace Modules.App.Data.Settings.Configuration.Social
{
    [Serializable]
    public class ViberConfiguration
    {
        public int AppId;
        public int RequestPermissions;
        public string RequestURL;
        public string ShareURL;
		public string IOSKey;
		public string AndroidKey;
    }
}
