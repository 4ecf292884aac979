/*
 * Moves scene lighting settings between Unity's global RenderSettings and a
 * RenderSettingsConfiguration object. ApplyToScene writes fifteen stored values into the scene,
 * CopyFromScene reads the same fifteen back into the configuration, and ApplyDefaultToScene only
 * turns off fog and clears the skybox. The two copy methods list the same properties in the same
 * order, so a property added to one has to be added to the other, or a copy-then-apply round trip
 * will lose it.
 */
using Common.Tools.RenderSettings;
using UnityEngine;

namespace Common.Utils
{
    public class RenderSettingsUtils
    {
        public static void ApplyToScene(RenderSettingsConfiguration configuration)
        {
            RenderSettings.fog = configuration.Fog;
            RenderSettings.fogColor = configuration.FogColor;
            RenderSettings.fogMode = configuration.FogMode;
            RenderSettings.fogDensity = configuration.FogDensity;
            RenderSettings.fogStartDistance = configuration.FogStartDistance;
            RenderSettings.fogEndDistance = configuration.FogEndDistance;
            RenderSettings.ambientLight = configuration.AmbientLight;
            RenderSettings.ambientGroundColor = configuration.AmbientGroundColor;
            RenderSettings.ambientEquatorColor = configuration.AmbientEquatorColor;
            RenderSettings.ambientSkyColor = configuration.AmbientSkyColor;
            RenderSettings.ambientIntensity = configuration.AmbientIntensity;
            RenderSettings.haloStrength = configuration.HaloStrength;
            RenderSettings.flareStrength = configuration.FlareStrength;
            RenderSettings.skybox = configuration.Skybox;
            RenderSettings.reflectionIntensity = configuration.ReflectionIntensity;
            // Asks Unity to update the environment lighting, so the new skybox and ambient values
            // show up in global illumination and reflections instead of the previous ones.
            DynamicGI.UpdateEnvironment();
        }

        public static void ApplyDefaultToScene()
        {
            RenderSettings.fog = false;
            // All other values, such as the fog and ambient colors, keep what they had; only fog
            // is disabled and the skybox removed.
            RenderSettings.skybox = null;
            DynamicGI.UpdateEnvironment();
        }

        /// <summary>
        /// Fills the passed configuration in place instead of returning a new one, so the argument
        /// must be non-null; the scene's settings are only read here.
        /// </summary>
        public static void CopyFromScene(RenderSettingsConfiguration configuration)
        {
            configuration.Fog = RenderSettings.fog;
            configuration.FogColor = RenderSettings.fogColor;
            configuration.FogMode = RenderSettings.fogMode;
            configuration.FogDensity = RenderSettings.fogDensity;
            configuration.FogStartDistance = RenderSettings.fogStartDistance;
            configuration.FogEndDistance = RenderSettings.fogEndDistance;
            configuration.AmbientLight = RenderSettings.ambientLight;
            configuration.AmbientGroundColor = RenderSettings.ambientGroundColor;
            configuration.AmbientEquatorColor = RenderSettings.ambientEquatorColor;
            configuration.AmbientSkyColor = RenderSettings.ambientSkyColor;
            configuration.AmbientIntensity = RenderSettings.ambientIntensity;
            configuration.HaloStrength = RenderSettings.haloStrength;
            configuration.FlareStrength = RenderSettings.flareStrength;
            configuration.Skybox = RenderSettings.skybox;
            configuration.ReflectionIntensity = RenderSettings.reflectionIntensity;
        }
    }
}
