/*
 * Holds the timing, easing and scale numbers for board animations, grouped by effect: fill, swap,
 * shuffle, match hint, booster and power-up actions, then effect lengths, scores, tutorial and
 * hint. Every field is static readonly, so values are fixed once the class initializes but, unlike
 * const, cannot appear in switch labels or attribute arguments. Several times are a fraction of a
 * sibling duration, so changing a base duration rescales every value derived from it. The Ease
 * fields pick DOTween easing curves.
 */
namespace Modules.Game.Core.Data.Types.Const.Animation
{
    using UnityEngine;
    using DG.Tweening;

    public class AnimationConfigs
    {
        //
        // Base settings
        //

        public static readonly int TweensReserveCountPerCell = 3;
        public static readonly int SequenceReserveCountPerCell = 2;

        //
        // Step elements fill animation settings
        //

        public static readonly float FillStartSpeed = 0f;
        /// <summary>
        /// With FillStartSpeed at 0, the fill speed values span 0 up to a cap of 15, and 0.75 is
        /// the acceleration value between them.
        /// </summary>
        public static readonly float FillMaxSpeed = 15f;
        public static readonly float FillSpeedAcceleration = 0.75f;

        public static readonly float FillWaypointWaitTime = 0.135f;

        public static readonly float FillShowScaleDuration = 0.2f;
        /// <summary>
        /// Equals the whole FillShowScaleDuration (0.2 × 1 = 0.2). Static field initializers run in
        /// textual order, so this line must stay below FillShowScaleDuration or it would read 0.
        /// </summary>
        public static readonly float FillShowScaleTime = FillShowScaleDuration * 1f;

        public static readonly Ease FillShowScaleEase = Ease.OutQuad;

        public static readonly float FillBounceDuration = 0.5f;

        /// <summary>
        /// The bounce is cut into fractions of FillBounceDuration: up 0.5 × 0.2 = 0.1 and down 0.5
        /// × 0.8 = 0.4, which together make the full 0.5, while exit 0.5 × 0.3 = 0.15 is not part
        /// of that sum.
        /// </summary>
        public static readonly float FillBounceUpTime = FillBounceDuration * 0.2f;
        public static readonly float FillBounceDownTime = FillBounceDuration * 0.8f;
        public static readonly float FillBounceExitTime = FillBounceDuration * 0.3f;

        public static readonly float FillBounceMinHeight = 0.04f;
        public static readonly float FillBounceMaxHeight = 0.2f;
        public static readonly float FillBounceHeightFactor = 0.02f;

        public static readonly Ease FillBounceUpEase = Ease.OutQuad;
        /// <summary>
        /// OutBounce ends in shrinking rebounds, while the OutQuad curve above only slows into its
        /// end point.
        /// </summary>
        public static readonly Ease FillBounceDownEase = Ease.OutBounce;

        //
        // Step elements correct swap animation settings
        //

        public static readonly float CorrectSwapMoveDuration = 0.2f;

        /// <summary>
        /// The move takes the full 0.2, while the scale step below takes half of it: 0.2 × 0.5 =
        /// 0.1.
        /// </summary>
        public static readonly float CorrectSwapMoveTime = CorrectSwapMoveDuration * 1f;

        public static readonly Ease CorrectSwapMoveEase = Ease.Linear;

        public static readonly float CorrectSwapScaleTime = CorrectSwapMoveDuration * 0.5f;

        public static readonly Ease CorrectSwapScaleEase = Ease.Linear;

        /// <summary>
        /// Both factors leave z at 1 and change only x and y, to 0.35 and 1.35 of their size when
        /// used as multipliers.
        /// </summary>
        public static readonly Vector3 CorrectSwapScaleDownFactor = new Vector3(0.35f, 0.35f, 1f);
        public static readonly Vector3 CorrectSwapScaleUpFactor = new Vector3(1.35f, 1.35f, 1f);

        //
        // Step elements shuffle animation settings
        //

        public static readonly float ShuffleMixPhaseWaitTime = 0.5f;

        public static readonly float ShuffleForwardPhaseMoveTime = 1f;

        public static readonly Ease ShuffleForwardPhaseMoveEase = Ease.OutQuad;

        public static readonly float ShuffleBackwardPhaseMoveTime = 1f;

        /// <summary>
        /// InBack pulls slightly back before speeding up, unlike the OutQuad forward phase; both
        /// phases last 1.
        /// </summary>
        public static readonly Ease ShuffleBackwardPhaseMoveEase = Ease.InBack;

        //
        //  Match hint animation settings
        //

        public static readonly float MatchHintShakeDuration = 0.68f;
        /// <summary>
        /// A 0.17 rotation step divides the 0.68 shake into exactly four steps.
        /// </summary>
        public static readonly float MatchHintShakeRotationTime = 0.17f;   

        public static readonly float MatchHintShakeRotationAngle = 10f;

        public static readonly Ease MatchHintShakeRotationEase = Ease.OutQuad;

        public static readonly float MatchHintShineDuration = 0.8f;

        /// <summary>
        /// The Vector2 is widened to a Vector3 by Unity's implicit conversion, so z is 0.
        /// </summary>
        public static readonly Vector3 MatchHintShineStartTiling = new Vector2(0.5f, 0.5f);

        public static readonly Vector2 MatchHintShineStartOffset = new Vector2(0.85f, 0.15f);

        public static readonly Vector2 MatchHintShineEndOffset = new Vector2(0f, 1f);

        /// <summary>
        /// From start to end offset, x falls by 0.85 and y rises by 0.85, so both axes cover the
        /// same distance, matching the equal x and y speed.
        /// </summary>
        public static readonly Vector2 MatchHintShineOffsetSpeed = new Vector2(1.15f, 1.15f);

        //
        // Booster activation settings
        //

        public static readonly float FireworksActionPerItemDelay = 0.25f;
        public static readonly float FireworksChainPerItemDelay = 0.15f;

        public static readonly float HVBCSComboChainPerItemDelay = 0.1f;

        public static readonly float JarCrashActionTime = 0f;
        public static readonly float StoneCrashActionTime = 0.45f;
        public static readonly float PlagueCrashActionTime = 0.15f;
        public static readonly float StopperCrashActionTime = 0.15f;

        /// <summary>
        /// Each flash has a start and end time with start below end (0.5–0.8, 0.15–0.5, 0.9–1.5),
        /// and each end stays under the matching flash duration further down (1.4, 1.5, 2).
        /// </summary>
        public static readonly float HVBBoosterAppActionStartTime = 0.5f;
        public static readonly float HVBBoosterAppActionEndTime = 0.8f;

        public static readonly float CBoosterAppActionStartTime = 0.15f;
        public static readonly float CBoosterAppActionEndTime = 0.5f;

        public static readonly float SBoosterAppActionStartTime = 0.9f;
        public static readonly float SBoosterAppActionEndTime = 1.5f;

        /// <summary>
        /// Nine ascending delays from 0.075 to 0.66; the gaps shrink from 0.325 to 0.1 and 0.06,
        /// then stay at 0.02, all well inside the ray duration of 3.
        /// </summary>
        public static readonly float[] HVBoosterActTrailDelays =
        {
            0.075f, 0.4f,
            0.5f, 0.56f,
            0.58f, 0.6f,
            0.62f, 0.64f,
            0.66f
        };

        public static readonly float BBoosterActStartTime = 0.1f;

        public static readonly float FrobscottleBubbleCrashTime = 0.4f;
        public static readonly float FrobscottleBubblesInterval = 0.4f;

        public static readonly float SnozzcumberSplashCrashTime = 0.5f;
        public static readonly float SnozzcumberSplashesPerActionInterval = 0.05f;

        public static readonly float LORVOZANetCrashTime = 0.85f;

        public static readonly float LORVOZATrumpetCrashTime = 0.7f;
        public static readonly float LORVOZATrumpetPerActionInterval = 0.05f;

        /// <summary>
        /// In time 0.5 and out time 2 both fall within LORVOZACaseDuration of 3.
        /// </summary>
        public static readonly float LORVOZACaseActionInTime = 0.5f;
        public static readonly float LORVOZACaseActionOutTime = 2f;

        public static readonly float LORVOZACaseForwardMoveDuration = 0.5f;
        public static readonly Ease LORVOZACaseForwardMoveEase = Ease.InQuad;

        /// <summary>
        /// Forward 0.5 on InQuad speeds up into its end; backward 0.75 on OutBack overshoots and
        /// settles, 1.25 in all.
        /// </summary>
        public static readonly float LORVOZACaseBackwardMoveDuration = 0.75f;
        public static readonly Ease LORVOZACaseBackwardMoveEase = Ease.OutBack;

        public static readonly float PlagueSpawnActionTime = 1f;

        //
        // Step elements crash animation durations
        //

        public static readonly float JarCrashDuration = 1f;

        public static readonly float BaseCrashDuration = 1f;
        public static readonly float StoneCrashDuration = 1f;

        public static readonly float LockCrashDuration = 1f;
        public static readonly float FreezeCrashDuration = 1f;

        public static readonly float PlagueCrashDuration = 1.2f;
        public static readonly float PlagueSpawnDuration = 1.2f;
        public static readonly float StopperCrashDuration = 1f;

        public static readonly float HVBBoosterAppFlashDuration = 1.4f;
        public static readonly float CBoosterAppFlashDuration = 1.5f;
        public static readonly float SBoosterAppFlashDuration = 2f;

        public static readonly float HVBoosterActRayDuration = 3f;
        public static readonly float BBoosterActExplosionDuration = 1f;
        public static readonly float SBoosterActSwirlDuration = 4f;

        public static readonly float SSComboActSwirlDuration = 4f;

        public static readonly float LORVOZACaseDuration = 3f;
        public static readonly float LORVOZANetDuration = 1.5f;
        public static readonly float LORVOZATrumpetDuration = 3f;
        public static readonly float FrobscottleBubbleDuration = 1f;
        public static readonly float SnozzcumberSplashDuration = 1f;

        //
        // Points animation durations
        //

        public static readonly float ScoresDuration = 1.5f;

        //
        // Tutorial animation settings
        //

        public static readonly float TutorialHintSpeed = 10f;

        //
        // Hint animation settings
        //

        public static readonly float HintDreamDuration = 1.5f;
    }
}
