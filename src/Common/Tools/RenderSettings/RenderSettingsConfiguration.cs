using System;
using UnityEngine;

namespace Common.Tools.RenderSettings
{
    /// <summary>
    /// A scene's fog and ambient light, kept with the location so they can be applied when the
    /// location scene is loaded additively. The initial values are the engine's defaults for a
    /// new scene.
    /// </summary>
    [Serializable]
    public class RenderSettingsConfiguration
    {
        public bool Fog = false;
        public Color FogColor = new Color(0.5f, 0.5f, 0.5f, 1.0f);
        public FogMode FogMode = FogMode.ExponentialSquared;
        public float FogDensity = 0.01f;
        public float FogStartDistance = 0.0f;
        public float FogEndDistance = 300.0f;
        public Color AmbientLight = new Color(0.212f, 0.227f, 0.259f, 1.0f);
    }
}
