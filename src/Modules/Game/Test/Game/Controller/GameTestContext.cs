/*
 * Holds the scene-assigned settings, level number and tutorial flag that GameTestController reads
 * when it starts and when it initializes a game.
 */
using UnityEngine;
using Modules.Game.Core.Data.Objects.Settings;
using Modules.Game.Core.Setup;

namespace Modules.Game.Test.Game.Controller
{    
    public class GameTestContext : MonoBehaviour
    {   
        [SerializeField] public GameBootstrap GameBootstrap;
        
        [SerializeField] public DebugSettings DebugSettings;

        [SerializeField] public FieldSettings FieldSettings;
        
        [SerializeField] public PoolSettings PoolSettings;
        
        [SerializeField] public InputSettings InputSettings;
        
        [SerializeField] public AssetLibrarySettings AssetLibrarySettings;
        
        [SerializeField] public HintsSettings HintsSettings;
        /// <summary>
        /// A second HintsSettings for tutorial mode, handed to the game next to the regular one.
        /// </summary>
        [SerializeField] public HintsSettings TutorialHintsSettings;

        [SerializeField] public int LevelNumber;
        [SerializeField] public bool IsTutorialMode;

        #region MonoBehaviour methods

        private void Awake()
        {
            // Sets the application's target frame rate to 60 as soon as this object wakes.
            Application.targetFrameRate = 60;
        }

        #endregion
    }
}
