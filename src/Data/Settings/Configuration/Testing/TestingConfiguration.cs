/*
 * Serializable flags that turn cheats and logging on for a build.
 */
using System;
using UnityEngine;

namespace Modules.App.Data.Settings.Configuration.Testing
{
    [Serializable]
    public class TestingConfiguration
    {
        public bool IsCheatsEnabled;
        
        public bool IsLogEnabled;
    }
}
