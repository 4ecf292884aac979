/*
 * Serializable holder for the active BuildEnvironment asset.
 */
using System;
using Modules.App.Data.Settings.Environment;
using UnityEngine;

namespace Modules.App.Data.Settings
{
    [Serializable]
    public class AppSettings
    {
        public Environment.BuildEnvironment BuildEnvironment;
    }
}
