/*
 * Serializable bundle of settings, edited in the inspector, that GameController uses for pool
 * preloading and copies into the game's initialization object.
 */
using m3core.v3.game;
using Modules.Game.Core.Data.Objects.Settings;
using UnityEngine;

namespace Modules.App.Services.Game
{
    [System.Serializable]
    public class GameConfiguration
    {
        public DebugSettings DebugSettings;

        public FieldSettings FieldSettings;
        public PoolSettings PoolSettings;
        public InputSettings InputSettings;
        public AssetLibrarySettings AssetLibrarySettings;
        public HintsSettings HintsSettings;
        public HintsSettings TutorialHintsSettings;
    }
}
