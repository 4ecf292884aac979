using System;
using UnityEngine;

namespace Common.Tools.RenderSettings
{
    /// <summary>
    /// One set of fog, ambient, halo, flare, skybox and reflection values, applied to and read
    /// from the scene by RenderSettingsUtils.
    /// </summary>
    [Serializable]
    public class RenderSettingsConfiguration
    {
        public bool Fog { get; set; }
        public Color FogColor { get; set; }
        public FogMode FogMode { get; set; }
        public float FogDensity { get; set; }
        public float FogStartDistance { get; set; }
        public float FogEndDistance { get; set; }

        public Color AmbientLight { get; set; }
        public Color AmbientSkyColor { get; set; }
        public Color AmbientEquatorColor { get; set; }
        public Color AmbientGroundColor { get; set; }
        public float AmbientIntensity { get; set; }

        public float HaloStrength { get; set; }
        public float FlareStrength { get; set; }

        public Material Skybox { get; set; }
        public float ReflectionIntensity { get; set; }
    }
}
