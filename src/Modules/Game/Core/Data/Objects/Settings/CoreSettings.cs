/*
 * Serializable settings that hold the m3core CoreConfigurator reference.
 */
using System;
using m3core.v3.game;
using UnityEngine;

namespace Modules.Game.Core.Data.Objects.Settings
{
    [Serializable]
    public class CoreSettings
    {
        public CoreConfigurator CoreConfigurator;
    }
}
