namespace Modules.Game.Core.Data.Types.Const.Layer
{
    using UnityEngine;

    /// <summary>
    /// Z depths, not Unity sorting layers: a more negative value draws nearer the camera.
    /// </summary>
    public class SortingLayers
    {
        /// <summary>
        /// Default: 0f.
        /// </summary>
        public static readonly float Default = 0f;

        /// <summary>
        /// Default: -0.1f.
        /// </summary>
        public static readonly float BackdropFace = -0.1f;

        /// <summary>
        /// Default: -0.2f.
        /// </summary>
        public static readonly float BackdropOutline = -0.2f;

        /// <summary>
        /// Default: -0.3f.
        /// </summary>
        public static readonly float BackdropDim = -0.3f;

        /// <summary>
        /// Default: -1f.
        /// </summary>
        public static readonly float TileCell = -1f;

        /// <summary>
        /// Default: -2f.
        /// </summary>
        public static readonly float TileBase = -2f;

        /// <summary>
        /// Default (highlight): -5f.
        /// </summary>
        public static readonly float TileHighlight = -5f;

        /// <summary>
        /// Default: -2f.
        /// </summary>
        public static readonly float TilePortal = -2f;
        /// <summary>
        /// This sits far in front of the other tile layers, at -15 against -1 to -5.
        /// </summary>
        public static readonly float TileBottomArrow = -15f;

        /// <summary>
        /// Default: -3f.
        /// </summary>
        public static readonly float ElementGem = -3f;

        /// <summary>
        /// Default: -3f.
        /// </summary>
        public static readonly float ElementHindranceBlocker = -3f;

        /// <summary>
        /// Default: -4f.
        /// </summary>
        public static readonly float ElementHindranceFreeze = -4f;

        /// <summary>
        /// Default: -4f.
        /// </summary>
        public static readonly float ElementHindranceLock = -4f;

        /// <summary>
        /// Default: -10f.
        /// </summary>
        public static readonly float CorrectSwapAnimation = -10f;

        /// <summary>
        /// Default: -10f.
        /// </summary>
        public static readonly float IdleSwapAnimation = -10f;

        /// <summary>
        /// Default: -10f.
        /// </summary>
        public static readonly float FillAnimation = -10f; 

        /// <summary>
        /// Default: -12f.
        /// </summary>
        public static readonly float ShuffleAnimation = -12f;

        /// <summary>
        /// Default: -12f.
        /// </summary>
        public static readonly float CaseShuffleAnimation = -12f;

        /// <summary>
        /// Default: -17.5f.
        /// </summary>
        public static readonly float JarCrashEffect = -17.5f;

        /// <summary>
        /// Default: -1.5f.
        /// </summary>
        public static readonly float BaseCrashEffect = -1.5f;

        /// <summary>
        /// Default: -20f.
        /// </summary>
        public static readonly float StoneCrashEffect = -20f;
        /// <summary>
        /// Stopper and plague effects share the -20 depth of the other crash effects.
        /// </summary>
        public static readonly float StopperCrashEffect = -20f;

        public static readonly float PlagueCrashEffect = -20f;
        public static readonly float PlagueSpawnEffect = -20f;

        /// <summary>
        /// Default: -20f.
        /// </summary>
        public static readonly float LockCrashEffect = -20f;

        /// <summary>
        /// Default: -20f.
        /// </summary>
        public static readonly float FreezeCrashEffect = -20f;

        /// <summary>
        /// Default: -20f.
        /// </summary>
        public static readonly float HVBBoosterAppFlashEffect = -20f;
        public static readonly float CBoosterAppFlashEffect = -20f;
        public static readonly float SBoosterAppFlashEffect = -20f;

        /// <summary>
        /// Default: -20f.
        /// </summary>
        public static readonly float HVBoosterActRayEffect = -20f;
        public static readonly float BBoosterActExplosionEffect = -20f;
        public static readonly float SBoosterActSwirlEffect = -20f; 
        public static readonly float SSComboActSwirlEffect = -20f;

        /// <summary>
        /// Default: -20f.
        /// </summary>
        public static readonly float FrobscottleBubbleEffect = -20f;
        public static readonly float SnozzcumberSplashEffect = -20f;

        /// <summary>
        /// Default: -20f.
        /// </summary>
        public static readonly float LORVOZACaseEffect = -20f;
        public static readonly float LORVOZANetEffect = -20f;
        public static readonly float LORVOZATrumpetEffect = -20f;

        /// <summary>
        /// Default: -30f.
        /// </summary>
        public static readonly float ScoresEffect = -30f;

        /// <summary>
        /// The pointer is the frontmost value, in front of the scores at -30.
        /// </summary>
        public static readonly float TutorialPointerEffect = -35f;

        /// <summary>
        /// Default: -10f.
        /// </summary>
        public static readonly float HintDreamEffect = -10f;
    }
}
