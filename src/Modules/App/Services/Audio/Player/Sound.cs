/*
 * Name and clip pair, serializable so that Unity can store arrays of it in components.
 */
using System;
using UnityEngine;

namespace Modules.App.Services.Audio.Player
{
    [Serializable]
    public class Sound
    {
        public string Name;
        public AudioClip Clip;
    }
}
