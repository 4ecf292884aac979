/*
 * Serializable store settings: the Google Play public key, plus flags for server-side purchase
 * verification and its test mode.
 */
using System;
using UnityEngine;

namespace Modules.App.Data.Settings.Configuration.Store
{
    [Serializable]
    public class IAPConfiguration
    {
        public string GooglePlayStorePublicKey;
        
        public bool UseServerVerification;
        
        public bool IsTestServerVerification;
    }
}
