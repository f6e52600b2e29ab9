/*
 * Creates configured visual effect objects for board cells and returns them without running them.
 * Every factory follows one sequence. It converts a grid coordinate to a world position through
 * the grid service, using that effect's own sorting layer. It then constructs the effect over the
 * shared game context and takes an id from the animation manager service. Next it sets the label,
 * the duration from AnimationConfigs, remove-on-release and play-on-run, and finally calls Setup
 * with the effect's parameters. Effects that may be placed off a cell get a second overload taking
 * a ready Vector3, which the coordinate overload delegates to.
 */
using m3core.v3.cmp;
using Modules.Game.Core.Controller.Visual.Impl.Effects.Boosters.Activation;
using Modules.Game.Core.Controller.Visual.Impl.Effects.Boosters.Appearance;
using Modules.Game.Core.Controller.Visual.Impl.Effects.Boosters.Combo;
using Modules.Game.Core.Controller.Visual.Impl.Effects.Hindrances;
using Modules.Game.Core.Controller.Visual.Impl.Effects.Hints;
using Modules.Game.Core.Controller.Visual.Impl.Effects.Jars;
using Modules.Game.Core.Controller.Visual.Impl.Effects.Powerups;
using Modules.Game.Core.Controller.Visual.Impl.Effects.Scores;
using Modules.Game.Core.Controller.Visual.Impl.Effects.Snozzcumber;
using Modules.Game.Core.Data.Types.Const;
using Modules.Game.Core.Data.Types.Const.Animation;
using Modules.Game.Core.Data.Types.Const.Layer;
using Modules.Game.Core.Context;
using Modules.Game.Core.Service.Base;

namespace Modules.Game.Core.Service.Animation
{
    /// <summary>
    /// Holds no fields of its own; the services and context it uses come from ServiceBase, and
    /// every call builds a new effect instance rather than reusing one.
    /// </summary>
    public class EffectProviderService : ServiceBase
    {
        /// <summary>
        /// Only forwards the context to ServiceBase; this class adds no setup of its own.
        /// </summary>
        public EffectProviderService(GameContext gameContext) : base(gameContext)
        {
        }

        /// <summary>
        /// Builds the jar crash effect for one cell, passing the color and resolved position to
        /// Setup. The optional autoRemove defaults to true, so remove-on-release is enabled unless
        /// the caller passes false.
        /// </summary>
        public JarCrashEffect GetJarCrashEffect(int color, PVector2 coord, bool autoRemove = true)
        {
            // Each factory hands GetPosition its own SortingLayers entry, so two effects requested
            // for the same coord resolve their positions with different layers; use the matching
            // layer constant when adding a new factory.
            var position = _gridService.GetPosition(coord, SortingLayers.JarCrashEffect);
            var effect = new JarCrashEffect(_gameContext);
            // An id is requested on every call, so asking twice for the same cell produces two
            // effects, each with its own separately requested id.
            effect.SetId(_animationManagerService.GetId());
            effect.SetLabel(AnimationConst.JarCrashEffect);
            effect.SetDuration(AnimationConfigs.JarCrashDuration);
            effect.SetRemoveOnRelease(autoRemove);
            // Jar crash is the only effect in this service configured with play-on-run false;
            // every other factory passes true.
            effect.SetPlayOnRun(false);
            // Setup runs after the id, label, duration and both flags are set, the same order
            // every factory here uses; keep it when adding a factory.
            effect.Setup(color, position);
            return effect;
        }

        /// <summary>
        /// Base crash effect for a cell. The level is forwarded unchanged to Setup, so any range
        /// check on it is left to the caller or the effect.
        /// </summary>
        public BaseCrashEffect GetBaseCrashEffect(int level, PVector2 coord, bool autoRemove = true)
        {
            var position = _gridService.GetPosition(coord, SortingLayers.BaseCrashEffect);
            var effect = new BaseCrashEffect(_gameContext);
            effect.SetId(_animationManagerService.GetId());
            effect.SetLabel(AnimationConst.BaseCrashEffect);
            effect.SetDuration(AnimationConfigs.BaseCrashDuration);
            effect.SetRemoveOnRelease(autoRemove);
            effect.SetPlayOnRun(true);
            effect.Setup(level, position);
            return effect;
        }
        
        /// <summary>
        /// Stone crash takes no color or level: Setup receives only the resolved position.
        /// </summary>
        public StoneCrashEffect GetStoneCrashEffect(PVector2 coord, bool autoRemove = true)
        {
            var position = _gridService.GetPosition(coord, SortingLayers.StoneCrashEffect);
            var effect = new StoneCrashEffect(_gameContext);
            effect.SetId(_animationManagerService.GetId());
            effect.SetLabel(AnimationConst.StoneCrashEffect);
            effect.SetDuration(AnimationConfigs.StoneCrashDuration);
            effect.SetRemoveOnRelease(autoRemove);
            effect.SetPlayOnRun(true);
            effect.Setup(position);
            return effect;
        }
        
        /// <summary>
        /// Freeze crash, like base crash, forwards its level unchanged to Setup together with the
        /// position.
        /// </summary>
        public FreezeCrashEffect GetFreezeCrashEffect(int level, PVector2 coord, bool autoRemove = true)
        {
            var position = _gridService.GetPosition(coord, SortingLayers.FreezeCrashEffect);
            var effect = new FreezeCrashEffect(_gameContext);
            effect.SetId(_animationManagerService.GetId());
            effect.SetLabel(AnimationConst.FreezeCrashEffect);
            effect.SetDuration(AnimationConfigs.FreezeCrashDuration);
            effect.SetRemoveOnRelease(autoRemove);
            effect.SetPlayOnRun(true);
            effect.Setup(level, position);
            return effect;
        }
        
        /// <summary>
        /// Lock crash needs only the position, the same as the stone crash.
        /// </summary>
        public LockCrashEffect GetLockCrashEffect(PVector2 coord, bool autoRemove = true)
        {
            var position = _gridService.GetPosition(coord, SortingLayers.LockCrashEffect);
            var effect = new LockCrashEffect(_gameContext);
            effect.SetId(_animationManagerService.GetId());
            effect.SetLabel(AnimationConst.LockCrashEffect);
            effect.SetDuration(AnimationConfigs.LockCrashDuration);
            effect.SetRemoveOnRelease(autoRemove);
            effect.SetPlayOnRun(true);
            effect.Setup(position);
            return effect;
        }

        /// <summary>
        /// Plague crash and the plague spawn below are separate effects, each with its own sorting
        /// layer, label and configured duration, though both take only a coord.
        /// </summary>
        public PlagueCrashEffect GetPlagueCrashEffect(PVector2 coord, bool autoRemove = true)
        {
            var position = _gridService.GetPosition(coord, SortingLayers.PlagueCrashEffect);
            var effect = new PlagueCrashEffect(_gameContext);
            effect.SetId(_animationManagerService.GetId());
            effect.SetLabel(AnimationConst.PlagueCrashEffect);
            effect.SetDuration(AnimationConfigs.PlagueCrashDuration);
            effect.SetRemoveOnRelease(autoRemove);
            effect.SetPlayOnRun(true);
            effect.Setup(position);
            return effect;
        }

        /// <summary>
        /// Spawn effect for a cell; it is set to play on run and receives only the position in
        /// Setup.
        /// </summary>
        public PlagueSpawnEffect GetPlagueSpawnEffect(PVector2 coord, bool autoRemove = true)
        {
            var position = _gridService.GetPosition(coord, SortingLayers.PlagueSpawnEffect);
            var effect = new PlagueSpawnEffect(_gameContext);
            effect.SetId(_animationManagerService.GetId());
            effect.SetLabel(AnimationConst.PlagueSpawnEffect);
            effect.SetDuration(AnimationConfigs.PlagueSpawnDuration);
            effect.SetRemoveOnRelease(autoRemove);
            effect.SetPlayOnRun(true);
            effect.Setup(position);
            return effect;
        }
        
        /// <summary>
        /// Stopper crash: position-only, configured the same way as the other crash effects.
        /// </summary>
        public StopperCrashEffect GetStopperCrashEffect(PVector2 coord, bool autoRemove = true)
        {
            var position = _gridService.GetPosition(coord, SortingLayers.StopperCrashEffect);
            var effect = new StopperCrashEffect(_gameContext);
            effect.SetId(_animationManagerService.GetId());
            effect.SetLabel(AnimationConst.StopperCrashEffect);
            effect.SetDuration(AnimationConfigs.StopperCrashDuration);
            effect.SetRemoveOnRelease(autoRemove);
            effect.SetPlayOnRun(true);
            effect.Setup(position);
            return effect;
        }
        
        /// <summary>
        /// Coordinate overload: resolves the cell with the ScoresEffect layer and delegates to the
        /// Vector3 overload, so both paths share one configuration. For example,
        /// GetScoresEffect(50, 2, coord) ends in Setup(50, 2, position) with remove-on-release
        /// true, because autoRemove keeps its default.
        /// </summary>
        public ScoresEffect GetScoresEffect(int scores, int color, PVector2 coord, bool autoRemove = true)
        {
            var position = _gridService.GetPosition(coord, SortingLayers.ScoresEffect);
            return GetScoresEffect(scores, color, position, autoRemove);
        }

        /// <summary>
        /// Takes a world position directly: no grid conversion and no SortingLayers value are
        /// applied here, so the position is used exactly as the caller supplies it.
        /// </summary>
        public ScoresEffect GetScoresEffect(int scores, int color, UnityEngine.Vector3 position, bool autoRemove = true)
        {
            var effect = new ScoresEffect(_gameContext);
            effect.SetId(_animationManagerService.GetId());
            effect.SetLabel(AnimationConst.ScoresEffect);
            effect.SetDuration(AnimationConfigs.ScoresDuration);
            effect.SetRemoveOnRelease(autoRemove);
            effect.SetPlayOnRun(true);
            effect.Setup(scores, color, position);
            return effect;
        }

        /// <summary>
        /// Appearance flash for the HVB booster; the color goes to Setup, unlike the C and S
        /// booster flashes below, which take only a position.
        /// </summary>
        public HVBBoosterAppFlashEffect GetHVBBoosterAppFlashEffect(int color, PVector2 coord, bool autoRemove = true)
        {
            var position = _gridService.GetPosition(coord, SortingLayers.HVBBoosterAppFlashEffect);
            var effect = new HVBBoosterAppFlashEffect(_gameContext);
            effect.SetId(_animationManagerService.GetId());
            effect.SetLabel(AnimationConst.HVBBoosterAppFlashEffect);
            effect.SetDuration(AnimationConfigs.HVBBoosterAppFlashDuration);
            effect.SetRemoveOnRelease(autoRemove);
            effect.SetPlayOnRun(true);
            effect.Setup(color, position);
            return effect;
        }
        
        /// <summary>
        /// C booster appearance flash, resolved with its own layer and duration; no color is
        /// involved.
        /// </summary>
        public CBoosterAppFlashEffect GetCBoosterAppFlashEffect(PVector2 coord, bool autoRemove = true)
        {
            var position = _gridService.GetPosition(coord, SortingLayers.CBoosterAppFlashEffect);
            var effect = new CBoosterAppFlashEffect(_gameContext);
            effect.SetId(_animationManagerService.GetId());
            effect.SetLabel(AnimationConst.CBoosterAppFlashEffect);
            effect.SetDuration(AnimationConfigs.CBoosterAppFlashDuration);
            effect.SetRemoveOnRelease(autoRemove);
            effect.SetPlayOnRun(true);
            effect.Setup(position);
            return effect;
        }
        
        public SBoosterAppFlashEffect GetSBoosterAppFlashEffect(PVector2 coord, bool autoRemove = true)
        {
            var position = _gridService.GetPosition(coord, SortingLayers.SBoosterAppFlashEffect);
            var effect = new SBoosterAppFlashEffect(_gameContext);
            effect.SetId(_animationManagerService.GetId());
            effect.SetLabel(AnimationConst.SBoosterAppFlashEffect);
            effect.SetDuration(AnimationConfigs.SBoosterAppFlashDuration);
            effect.SetRemoveOnRelease(autoRemove);
            effect.SetPlayOnRun(true);
            effect.Setup(position);
            return effect;
        }

        /// <summary>
        /// Activation ray: both color and isHorizontal are passed through to Setup, so the
        /// orientation is chosen by the caller, not derived from coord.
        /// </summary>
        public HVBoosterActRayEffect GetHVBoosterActRayEffect(int color, bool isHorizontal, PVector2 coord,  bool autoRemove = true)
        {
            var position = _gridService.GetPosition(coord, SortingLayers.HVBoosterActRayEffect);
            var effect = new HVBoosterActRayEffect(_gameContext);
            effect.SetId(_animationManagerService.GetId());
            effect.SetLabel(AnimationConst.HVBoosterActRayEffect);
            effect.SetDuration(AnimationConfigs.HVBoosterActRayDuration);
            effect.SetRemoveOnRelease(autoRemove);
            effect.SetPlayOnRun(true);
            effect.Setup(color, isHorizontal, position);
            return effect;
        }
        
        /// <summary>
        /// Activation explosion; the color and the resolved position go to Setup.
        /// </summary>
        public BBoosterActExplosionEffect GetBBoosterActExplosionEffect(int color, PVector2 coord, bool autoRemove = true)
        {
            var position = _gridService.GetPosition(coord, SortingLayers.BBoosterActExplosionEffect);
            var effect = new BBoosterActExplosionEffect(_gameContext);
            effect.SetId(_animationManagerService.GetId());
            effect.SetLabel(AnimationConst.BBoosterActExplosionEffect);
            effect.SetDuration(AnimationConfigs.BBoosterActExplosionDuration);
            effect.SetRemoveOnRelease(autoRemove);
            effect.SetPlayOnRun(true);
            effect.Setup(color, position);
            return effect;
        }

        /// <summary>
        /// Resolves coord with the SBoosterActSwirlEffect layer, then delegates, so both overloads
        /// end in the same configuration and the same Setup(color, position).
        /// </summary>
        public SBoosterActSwirlEffect GetSBoosterActSwirlEffect(int color, PVector2 coord, bool autoRemove = true)
        {
            var position = _gridService.GetPosition(coord, SortingLayers.SBoosterActSwirlEffect);
            return GetSBoosterActSwirlEffect(color, position, autoRemove);
        }

        /// <summary>
        /// Use this form when the swirl must appear at a world point that is not a cell centre from
        /// GetPosition.
        /// </summary>
        public SBoosterActSwirlEffect GetSBoosterActSwirlEffect(int color, UnityEngine.Vector3 position, bool autoRemove = true)
        {
            var effect = new SBoosterActSwirlEffect(_gameContext);
            effect.SetId(_animationManagerService.GetId());
            effect.SetLabel(AnimationConst.SBoosterActSwirlEffect);
            effect.SetDuration(AnimationConfigs.SBoosterActSwirlDuration);
            effect.SetRemoveOnRelease(autoRemove);
            effect.SetPlayOnRun(true);
            effect.Setup(color, position);
            return effect;
        }
        
        /// <summary>
        /// Combo swirl takes no color; its coordinate overload resolves with the
        /// SSComboActSwirlEffect layer and delegates to the Vector3 overload.
        /// </summary>
        public SSComboActSwirlEffect GetSSComboActSwirlEffect(PVector2 coord, bool autoRemove = true)
        {
            var position = _gridService.GetPosition(coord, SortingLayers.SSComboActSwirlEffect);
            return GetSSComboActSwirlEffect(position, autoRemove);
        }

        /// <summary>
        /// The duration comes from SSComboActSwirlDuration, and Setup receives only the position.
        /// </summary>
        public SSComboActSwirlEffect GetSSComboActSwirlEffect(UnityEngine.Vector3 position, bool autoRemove = true)
        {
            var effect = new SSComboActSwirlEffect(_gameContext);
            effect.SetId(_animationManagerService.GetId());
            effect.SetLabel(AnimationConst.SBoosterActSwirlEffect);
            effect.SetDuration(AnimationConfigs.SSComboActSwirlDuration);
            effect.SetRemoveOnRelease(autoRemove);
            effect.SetPlayOnRun(true);
            effect.Setup(position);
            return effect;
        }
        
        /// <summary>
        /// Same two-overload shape as the swirl effects: the coordinate form only adds the
        /// GetPosition step with the FrobscottleBubbleEffect layer.
        /// </summary>
        public FrobscottleBubbleEffect GetFrobscottleBubbleEffect(PVector2 coord, bool autoRemove = true)
        {
            var position = _gridService.GetPosition(coord, SortingLayers.FrobscottleBubbleEffect);
            return GetFrobscottleBubbleEffect(position, autoRemove);
        }

        /// <summary>
        /// Builds the bubble effect at the given world position; no sorting layer is applied here.
        /// </summary>
        public FrobscottleBubbleEffect GetFrobscottleBubbleEffect(UnityEngine.Vector3 position, bool autoRemove = true)
        {
            var effect = new FrobscottleBubbleEffect(_gameContext);
            effect.SetId(_animationManagerService.GetId());
            effect.SetLabel(AnimationConst.FrobscottleBubbleEffect);
            effect.SetDuration(AnimationConfigs.FrobscottleBubbleDuration);
            effect.SetRemoveOnRelease(autoRemove);
            effect.SetPlayOnRun(true);
            effect.Setup(position);
            return effect;
        }

        /// <summary>
        /// Position-only splash effect with no Vector3 overload, so through this service it is
        /// always placed from a grid coordinate.
        /// </summary>
        public SnozzcumberSplashEffect GetSnozzcumberSplashEffect(PVector2 coord, bool autoRemove = true)
        {
            var position = _gridService.GetPosition(coord, SortingLayers.SnozzcumberSplashEffect);
            var effect = new SnozzcumberSplashEffect(_gameContext);
            effect.SetId(_animationManagerService.GetId());
            effect.SetLabel(AnimationConst.SnozzcumberSplashEffect);
            effect.SetDuration(AnimationConfigs.SnozzcumberSplashDuration);
            effect.SetRemoveOnRelease(autoRemove);
            effect.SetPlayOnRun(true);
            effect.Setup(position);
            return effect;
        }

        /// <summary>
        /// Case effect offered in both coordinate and Vector3 forms; the Net and Trumpet effects
        /// below have only the coordinate form.
        /// </summary>
        public LORVOZACaseEffect GetLORVOZACaseEffect(PVector2 coord, bool autoRemove = true)
        {
            var position = _gridService.GetPosition(coord, SortingLayers.LORVOZACaseEffect);
            return GetLORVOZACaseEffect(position, autoRemove);
        }

        /// <summary>
        /// Vector3 form of the case effect; the position reaches Setup unchanged.
        /// </summary>
        public LORVOZACaseEffect GetLORVOZACaseEffect(UnityEngine.Vector3 position, bool autoRemove = true)
        {
            var effect = new LORVOZACaseEffect(_gameContext);
            effect.SetId(_animationManagerService.GetId());
            effect.SetLabel(AnimationConst.LORVOZACaseEffect);
            effect.SetDuration(AnimationConfigs.LORVOZACaseDuration);
            effect.SetRemoveOnRelease(autoRemove);
            effect.SetPlayOnRun(true);
            effect.Setup(position);
            return effect;
        }
        
        /// <summary>
        /// Net effect for a cell; only the resolved position is passed to Setup.
        /// </summary>
        public LORVOZANetEffect GetLORVOZANetEffect(PVector2 coord, bool autoRemove = true)
        {
            var position = _gridService.GetPosition(coord, SortingLayers.LORVOZANetEffect);
            var effect = new LORVOZANetEffect(_gameContext);
            effect.SetId(_animationManagerService.GetId());
            effect.SetLabel(AnimationConst.LORVOZANetEffect);
            effect.SetDuration(AnimationConfigs.LORVOZANetDuration);
            effect.SetRemoveOnRelease(autoRemove);
            effect.SetPlayOnRun(true);
            effect.Setup(position);
            return effect;
        }
        
        /// <summary>
        /// Trumpet takes an orientation flag but no color; isHorizontal and the position are passed
        /// to Setup in that order.
        /// </summary>
        public LORVOZATrumpetEffect GetLORVOZATrumpetEffect(bool isHorizontal, PVector2 coord, bool autoRemove = true)
        {
            var position = _gridService.GetPosition(coord, SortingLayers.LORVOZATrumpetEffect);
            var effect = new LORVOZATrumpetEffect(_gameContext);
            effect.SetId(_animationManagerService.GetId());
            effect.SetLabel(AnimationConst.LORVOZATrumpetEffect);
            effect.SetDuration(AnimationConfigs.LORVOZATrumpetDuration);
            effect.SetRemoveOnRelease(autoRemove);
            effect.SetPlayOnRun(true);
            effect.Setup(isHorizontal, position);
            return effect;
        }
        
        /// <summary>
        /// Hint effect for a cell; the color and position go to Setup, and like the others it is
        /// returned without being run.
        /// </summary>
        public HintDreamEffect GetHintDreamEffect(int color, PVector2 coord, bool autoRemove = true)
        {
            var position = _gridService.GetPosition(coord, SortingLayers.HintDreamEffect);
            var effect = new HintDreamEffect(_gameContext);
            effect.SetId(_animationManagerService.GetId());
            effect.SetLabel(AnimationConst.HintDreamEffect);
            effect.SetDuration(AnimationConfigs.HintDreamDuration);
            effect.SetRemoveOnRelease(autoRemove);
            effect.SetPlayOnRun(true);
            effect.Setup(color, position);
            return effect;
        }
    }
}
