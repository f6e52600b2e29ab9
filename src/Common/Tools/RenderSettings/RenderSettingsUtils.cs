namespace Common.Tools.RenderSettings
{
    public static class RenderSettingsUtils
    {
        /// <summary>
        /// Copies the configuration into the engine's render settings. Null counts as the
        /// defaults, as the engine gives an unset serialized configuration its initial values.
        /// </summary>
        public static void ApplyToScene(RenderSettingsConfiguration configuration)
        {
            if (configuration == null)
            {
                configuration = new RenderSettingsConfiguration();
            }

            UnityEngine.RenderSettings.fog = configuration.Fog;
            UnityEngine.RenderSettings.fogColor = configuration.FogColor;
            UnityEngine.RenderSettings.fogMode = configuration.FogMode;
            UnityEngine.RenderSettings.fogDensity = configuration.FogDensity;
            UnityEngine.RenderSettings.fogStartDistance = configuration.FogStartDistance;
            UnityEngine.RenderSettings.fogEndDistance = configuration.FogEndDistance;
            UnityEngine.RenderSettings.ambientLight = configuration.AmbientLight;
        }

        /// <summary>
        /// Restores the defaults, so no location's lighting stays after it is unloaded.
        /// </summary>
        public static void ApplyDefaultToScene()
        {
            ApplyToScene(new RenderSettingsConfiguration());
        }
    }
}
