/*
 * Builds configured task objects for the game loop, with one factory method per task kind: field
 * setup, gameplay start, player activity, packet processing, fills, swaps, shuffles, matches,
 * boosters, combos, power-ups and hints. Every method follows the same recipe. It constructs the
 * task with the shared game context, asks the task manager service for an id and stamps a
 * ModuleTask label. It then applies any per-kind settings such as one-shot, delay or Setup
 * arguments. The context and the task manager service come from the base class, and each
 * configured task is handed back to the caller.
 */
using System.Collections.Generic;
using m3core.v3.api;
using m3core.v3.cmp;
using m3core.v3.game.api;
using m3core.v3.game.cmp;
using Modules.Game.Core.Context;
using Modules.Game.Core.Controller.Task.Impl.Core;
using Modules.Game.Core.Controller.Task.Impl.Gameplay.Field;
using Modules.Game.Core.Controller.Task.Impl.Gameplay.Fill;
using Modules.Game.Core.Controller.Task.Impl.Gameplay.Hint;
using Modules.Game.Core.Controller.Task.Impl.Gameplay.Input.Swap;
using Modules.Game.Core.Controller.Task.Impl.Gameplay.Packages;
using Modules.Game.Core.Controller.Task.Impl.Gameplay.Packages.Booster;
using Modules.Game.Core.Controller.Task.Impl.Gameplay.Packages.BottomRow;
using Modules.Game.Core.Controller.Task.Impl.Gameplay.Packages.Combo;
using Modules.Game.Core.Controller.Task.Impl.Gameplay.Packages.Fireworks;
using Modules.Game.Core.Controller.Task.Impl.Gameplay.Packages.Match;
using Modules.Game.Core.Controller.Task.Impl.Gameplay.Packages.Plague;
using Modules.Game.Core.Controller.Task.Impl.Gameplay.Packages.PowerUp;
using Modules.Game.Core.Controller.Task.Impl.Gameplay.Player.Activity;
using Modules.Game.Core.Controller.Task.Impl.Gameplay.Shuffle;
using Modules.Game.Core.Controller.Task.Impl.Gameplay.Tutorial;
using Modules.Game.Core.Controller.Task.Impl.Setup;
using Modules.Game.Core.Data.Types.Const.Task;
using Modules.Game.Core.Data.Types.Enum.Input;
using Modules.Game.Core.Service.Base;

namespace Modules.Game.Core.Service.Task
{
    /// <summary>
    /// Holds no state of its own; every factory reads the _gameContext and _taskManagerService
    /// members it inherits from ServiceBase, so it relies on both being available whenever a Get
    /// method is called.
    /// </summary>
    public class TaskProviderService : ServiceBase
    {
        /// <summary>
        /// The game context is only forwarded to ServiceBase; the factories below later pass that
        /// same context into every task they construct.
        /// </summary>
        public TaskProviderService(GameContext gameContext) : base(gameContext) { }

        /// <summary>
        /// Like PresetField and StartGamePlay, this task is flagged one-shot, while the gameplay
        /// factories further down never touch that flag.
        /// </summary>
        public PrepareFieldTask GetPrepareFieldTask()
        {
            // A new instance is created on every call, so two calls yield two separate task
            // objects, each with its own GetId request.
            var task = new PrepareFieldTask(_gameContext);

            // The id is requested before the label and settings are applied; new factories should
            // keep the SetId, SetLabel, then configuration order used throughout this class.
            task.SetId(_taskManagerService.GetId());
            task.SetLabel(ModuleTask.PrepareField);
            // The one-shot flag is the only setting beyond id and label; preparing the field takes
            // no arguments and no Setup call is made.
            task.SetOneShot(true);

            return task;
        }

        /// <summary>
        /// Same recipe as GetPrepareFieldTask, using the PresetField label and the one-shot flag,
        /// with no Setup call.
        /// </summary>
        public PresetFieldTask GetPresetFieldTask()
        {
            var task = new PresetFieldTask(_gameContext);

            task.SetId(_taskManagerService.GetId());
            task.SetLabel(ModuleTask.PresetField);
            task.SetOneShot(true);

            return task;
        }

        /// <summary>
        /// Neither argument is checked here, so a zero or negative delay reaches the task
        /// unchanged. Example: GetStartGamePlayTask(true, 0.5f) yields a one-shot StartGamePlay
        /// task with delay 0.5 on which Setup(true) has been called.
        /// </summary>
        public StartGamePlayTask GetStartGamePlayTask(bool isContinue, float delay)
        {
            var task = new StartGamePlayTask(_gameContext);

            task.SetId(_taskManagerService.GetId());
            task.SetLabel(ModuleTask.StartGamePlay);
            task.SetDelay(delay);
            task.SetOneShot(true);

            // Setup runs only after id, label, delay and the one-shot flag are already set on the
            // task.
            task.Setup(isContinue);

            return task;
        }

        /// <summary>
        /// Only id and label are set, with no one-shot flag, no delay and no Setup call, so the
        /// task runs with whatever defaults its own class provides.
        /// </summary>
        public WatchPlayerActivityTask GetWatchPlayerActivityTask()
        {
            var task = new WatchPlayerActivityTask(_gameContext);

            task.SetId(_taskManagerService.GetId());
            task.SetLabel(ModuleTask.WatchPlayerActivity);

            return task;
        }

        /// <summary>
        /// The packet-processing factories from here down to GetProcessShuffleTask share one
        /// pattern. Setup receives only the matching UseThread constant from TaskConfigs, so the
        /// value comes from configuration and not from the caller.
        /// </summary>
        public ProcessFillPacketTask GetProcessFillTask()
        {
            var task = new ProcessFillPacketTask(_gameContext);

            task.SetId(_taskManagerService.GetId());
            task.SetLabel(ModuleTask.ProcessFill);
            task.Setup(TaskConfigs.ProcessFillTaskUseThread);

            return task;
        }
        /// <summary>
        /// Same packet pattern, forwarding TaskConfigs.ProcessPossibleStepsTaskUseThread; note that
        /// the method name lacks the Task suffix the other factories use.
        /// </summary>
        public ProcessPossibleStepsPacketTask GetProcessPossibleSteps() {
            var task = new ProcessPossibleStepsPacketTask(_gameContext);
            
            task.SetId(_taskManagerService.GetId());
            task.SetLabel(ModuleTask.ProcessPossibleSteps);
            task.Setup(TaskConfigs.ProcessPossibleStepsTaskUseThread);

            return task;
        }

        /// <summary>
        /// The TaskConfigs flag comes first in the Setup call, followed by ids, coordinates and
        /// input type. Arrays are reference types and no copy is made here, so later changes the
        /// caller makes to inputIds or inputCoords are seen by anything Setup keeps.
        /// </summary>
        public ProcessInputPacketTask GetProcessInputTask(int[] inputIds, PVector2[] inputCoords, CoreInputType inputType) {
            var task = new ProcessInputPacketTask(_gameContext);
            
            task.SetId(_taskManagerService.GetId());
            task.SetLabel(ModuleTask.ProcessInput);
            task.Setup(TaskConfigs.ProcessInputTaskUseThread, inputIds, inputCoords, inputType);

            return task;
        }

        /// <summary>
        /// The packet factories for matches, boosters, fireworks and shuffle differ only in task
        /// class, label and the TaskConfigs flag they forward.
        /// </summary>
        public ProcessMatchesPacketTask GetProcessMatchesTask() {
            var task = new ProcessMatchesPacketTask(_gameContext);
            
            task.SetId(_taskManagerService.GetId());
            task.SetLabel(ModuleTask.ProcessMatches);
            task.Setup(TaskConfigs.ProcessMatchesTaskUseThread);

            return task;
        }

        public ProcessBoostersPacketTask GetProcessBoostersTask() {
            var task = new ProcessBoostersPacketTask(_gameContext);
            
            task.SetId(_taskManagerService.GetId());
            task.SetLabel(ModuleTask.ProcessBoosters);
            task.Setup(TaskConfigs.ProcessBoostersTaskUseThread);

            return task;
        }

        public ProcessFireworksPacketTask GetProcessFireworksTask() {
            var task = new ProcessFireworksPacketTask(_gameContext);
            
            task.SetId(_taskManagerService.GetId());
            task.SetLabel(ModuleTask.ProcessFireworks);
            task.Setup(TaskConfigs.ProcessFireworksTaskUseThread);

            return task;
        }

        public ProcessShufflePacketTask GetProcessShuffleTask() {
            var task = new ProcessShufflePacketTask(_gameContext);
            
            task.SetId(_taskManagerService.GetId());
            task.SetLabel(ModuleTask.ProcessShuffle);
            task.Setup(TaskConfigs.ProcessShuffleTaskUseThread);

            return task;
        }

        /// <summary>
        /// The instruction list reaches Setup as the same reference the caller passed; nothing here
        /// checks it, so an empty or null list is forwarded unchanged.
        /// </summary>
        public FillTask GetFillTask(List<TrafficInstruction> fillInstructions)
        {
            var task = new FillTask(_gameContext);

            task.SetId(_taskManagerService.GetId());
            task.SetLabel(ModuleTask.Fill);
            task.Setup(fillInstructions);

            return task;
        }

        /// <summary>
        /// The correct-swap and idle-swap factories take the same int array and differ only in task
        /// class and label; the array is forwarded without a copy.
        /// </summary>
        public CorrectSwapInputTask GetCorrectSwapInputTask(int[] inputIds)
        {
            var task = new CorrectSwapInputTask(_gameContext);

            task.SetId(_taskManagerService.GetId());
            task.SetLabel(ModuleTask.CorrectSwapInput);
            task.Setup(inputIds);

            return task;
        }

        public IdleSwapInputTask GetIdleSwapInputTask(int[] inputIds)
        {
            var task = new IdleSwapInputTask(_gameContext);

            task.SetId(_taskManagerService.GetId());
            task.SetLabel(ModuleTask.IdleSwapInput);
            task.Setup(inputIds);

            return task;
        }

        /// <summary>
        /// The element list goes untouched to ShuffleTask.Setup; no ordering or filtering is done
        /// in this method.
        /// </summary>
        public ShuffleTask GetShuffleTask(List<GElement> elements)
        {
            var task = new ShuffleTask(_gameContext);

            task.SetId(_taskManagerService.GetId());
            task.SetLabel(ModuleTask.Shuffle);
            task.Setup(elements);

            return task;
        }

        /// <summary>
        /// Takes a whole list of packages for one HandlePackagesTask, while most factories below
        /// take a single Package for one specific task kind.
        /// </summary>
        public HandlePackagesTask GetHandlePackagesTask(List<IPackage> packages)
        {
            var task = new HandlePackagesTask(_gameContext);

            task.SetId(_taskManagerService.GetId());
            task.SetLabel(ModuleTask.HandlePackages);
            task.Setup(packages);

            return task;
        }

        /// <summary>
        /// The match factories (Match3, Match4, MatchLT, MatchRect, Match5) are identical apart
        /// from task class and label; choosing which one to call is left entirely to the caller.
        /// </summary>
        public Match3Task GetMatch3Task(Package package)
        {
            var task = new Match3Task(_gameContext);

            task.SetId(_taskManagerService.GetId());
            task.SetLabel(ModuleTask.Match3);
            task.Setup(package);

            return task;
        }

        public Match4Task GetMatch4Task(Package package)
        {
            var task = new Match4Task(_gameContext);

            task.SetId(_taskManagerService.GetId());
            task.SetLabel(ModuleTask.Match4);
            task.Setup(package);

            return task;
        }

        public MatchLTTask GetMatchLTTask(Package package)
        {
            var task = new MatchLTTask(_gameContext);

            task.SetId(_taskManagerService.GetId());
            task.SetLabel(ModuleTask.MatchLT);
            task.Setup(package);

            return task;
        }

        public MatchRectTask GetMatchRectTask(Package package)
        {
            var task = new MatchRectTask(_gameContext);

            task.SetId(_taskManagerService.GetId());
            task.SetLabel(ModuleTask.MatchRect);
            task.Setup(package);

            return task;
        }

        public Match5Task GetMatch5Task(Package package)
        {
            var task = new Match5Task(_gameContext);

            task.SetId(_taskManagerService.GetId());
            task.SetLabel(ModuleTask.Match5);
            task.Setup(package);

            return task;
        }

        /// <summary>
        /// The booster factories HV, B, C and S follow the same single-Package pattern as the match
        /// factories above.
        /// </summary>
        public HVBoosterTask GetHVBoosterTask(Package package)
        {
            var task = new HVBoosterTask(_gameContext);

            task.SetId(_taskManagerService.GetId());
            task.SetLabel(ModuleTask.HVBooster);
            task.Setup(package);

            return task;
        }

        public BBoosterTask GetBBoosterTask(Package package)
        {
            var task = new BBoosterTask(_gameContext);

            task.SetId(_taskManagerService.GetId());
            task.SetLabel(ModuleTask.BBooster);
            task.Setup(package);

            return task;
        }

        public CBoosterTask GetCBoosterTask(Package package)
        {
            var task = new CBoosterTask(_gameContext);

            task.SetId(_taskManagerService.GetId());
            task.SetLabel(ModuleTask.CBooster);
            task.Setup(package);

            return task;
        }

        public SBoosterTask GetSBoosterTask(Package package)
        {
            var task = new SBoosterTask(_gameContext);

            task.SetId(_taskManagerService.GetId());
            task.SetLabel(ModuleTask.SBooster);
            task.Setup(package);

            return task;
        }

        /// <summary>
        /// The combo method names list ten two-part combinations of the four booster kinds above:
        /// HVHV, HVB, HVC, HVS, BB, BC, BS, CC, CS and SS. None repeats a combination in reverse
        /// order, such as BHV, so a caller holding the reverse order must map it onto one of these.
        /// </summary>
        public HVHVComboTask GetHVHVComboTask(Package package)
        {
            var task = new HVHVComboTask(_gameContext);

            task.SetId(_taskManagerService.GetId());
            task.SetLabel(ModuleTask.HVHVCombo);
            task.Setup(package);

            return task;
        }

        public HVBComboTask GetHVBComboTask(Package package)
        {
            var task = new HVBComboTask(_gameContext);

            task.SetId(_taskManagerService.GetId());
            task.SetLabel(ModuleTask.HVBCombo);
            task.Setup(package);

            return task;
        }

        public HVCComboTask GetHVCComboTask(Package package)
        {
            var task = new HVCComboTask(_gameContext);

            task.SetId(_taskManagerService.GetId());
            task.SetLabel(ModuleTask.HVCCombo);
            task.Setup(package);

            return task;
        }

        public HVSComboTask GetHVSComboTask(Package package)
        {
            var task = new HVSComboTask(_gameContext);

            task.SetId(_taskManagerService.GetId());
            task.SetLabel(ModuleTask.HVSCombo);
            task.Setup(package);

            return task;
        }

        public BBComboTask GetBBComboTask(Package package)
        {
            var task = new BBComboTask(_gameContext);

            task.SetId(_taskManagerService.GetId());
            task.SetLabel(ModuleTask.BBCombo);
            task.Setup(package);

            return task;
        }

        public BCComboTask GetBCComboTask(Package package)
        {
            var task = new BCComboTask(_gameContext);

            task.SetId(_taskManagerService.GetId());
            task.SetLabel(ModuleTask.BCCombo);
            task.Setup(package);

            return task;
        }

        public BSComboTask GetBSComboTask(Package package)
        {
            var task = new BSComboTask(_gameContext);

            task.SetId(_taskManagerService.GetId());
            task.SetLabel(ModuleTask.BSCombo);
            task.Setup(package);

            return task;
        }

        public CCComboTask GetCCComboTask(Package package)
        {
            var task = new CCComboTask(_gameContext);

            task.SetId(_taskManagerService.GetId());
            task.SetLabel(ModuleTask.CCCombo);
            task.Setup(package);

            return task;
        }

        public CSComboTask GetCSComboTask(Package package)
        {
            var task = new CSComboTask(_gameContext);

            task.SetId(_taskManagerService.GetId());
            task.SetLabel(ModuleTask.CSCombo);
            task.Setup(package);

            return task;
        }

        public SSComboTask GetSSComboTask(Package package)
        {
            var task = new SSComboTask(_gameContext);

            task.SetId(_taskManagerService.GetId());
            task.SetLabel(ModuleTask.SSCombo);
            task.Setup(package);

            return task;
        }

        /// <summary>
        /// The Net, DreamTrumpet, Frobscottle and Snozzcumber power-up factories each take a plain
        /// Package and otherwise match the pattern above.
        /// </summary>
        public NetPowerUpTask GetNetPowerUpTask(Package package)
        {
            var task = new NetPowerUpTask(_gameContext);

            task.SetId(_taskManagerService.GetId());
            task.SetLabel(ModuleTask.NetPowerUp);
            task.Setup(package);

            return task;
        }

        public DreamTrumpetPowerUpTask GetDreamTrumpetPowerUpTask(Package package)
        {
            var task = new DreamTrumpetPowerUpTask(_gameContext);

            task.SetId(_taskManagerService.GetId());
            task.SetLabel(ModuleTask.DreamTrumpetPowerUp);
            task.Setup(package);

            return task;
        }

        public FrobscottlePowerUpTask GetFrobscottlePowerUpTask(Package package)
        {
            var task = new FrobscottlePowerUpTask(_gameContext);

            task.SetId(_taskManagerService.GetId());
            task.SetLabel(ModuleTask.FrobscottlePowerUp);
            task.Setup(package);

            return task;
        }

        public SnozzcumberPowerUpTask GetSnozzcumberPowerUpTask(Package package)
        {
            var task = new SnozzcumberPowerUpTask(_gameContext);

            task.SetId(_taskManagerService.GetId());
            task.SetLabel(ModuleTask.SnozzcumberPowerUp);
            task.Setup(package);

            return task;
        }
        
        /// <summary>
        /// Unlike the other power-up factories this one takes a PackagePowerUpCase, so the task's
        /// Setup receives that more specific type.
        /// </summary>
        public CasePowerUpTask GetCasePowerUpTask(PackagePowerUpCase package)
        {
            var task = new CasePowerUpTask(_gameContext);

            task.SetId(_taskManagerService.GetId());
            task.SetLabel(ModuleTask.CasePowerUp);
            task.Setup(package);

            return task;
        }

        /// <summary>
        /// The bottom-row, plague-growth and fireworks factories follow the single-Package pattern,
        /// each with its own label.
        /// </summary>
        public BottomRowTask GetBottomRowTask(Package package)
        {
            var task = new BottomRowTask(_gameContext);

            task.SetId(_taskManagerService.GetId());
            task.SetLabel(ModuleTask.BottomRow);
            task.Setup(package);

            return task;
        }

        public PlagueGrowTask GetPlagueGrowTask(Package package)
        {
            var task = new PlagueGrowTask(_gameContext);

            task.SetId(_taskManagerService.GetId());
            task.SetLabel(ModuleTask.PlagueGrow);
            task.Setup(package);
            return task;
        }

        /// <summary>
        /// The label used is ModuleTask.Firework, in singular form, while the class and method say
        /// Fireworks; a search by label must use that name.
        /// </summary>
        public FireworksTask GetFireworksTask(Package package)
        {
            var task = new FireworksTask(_gameContext);

            task.SetId(_taskManagerService.GetId());
            task.SetLabel(ModuleTask.Firework);
            task.Setup(package);

            return task;
        }

        /// <summary>
        /// The list of possible matches is passed to Setup as the caller's reference. Unlike
        /// GetProcessPossibleSteps, this hint task receives no TaskConfigs flag.
        /// </summary>
        public MatchHintTask GetMatchHintTask(List<StepMatch> possibleMatches)
        {
            var task = new MatchHintTask(_gameContext);
        
            task.SetId(_taskManagerService.GetId());
            task.SetLabel(ModuleTask.MatchHint);
            task.Setup(possibleMatches);

            return task;
        }

        /// <summary>
        /// The tutorial step object is passed straight to Setup without checks, so a null step
        /// reaches the task unchanged.
        /// </summary>
        public TutorialHintTask GetTutorialHintTask(SGTutorial tutorialStep)
        {
            var task = new TutorialHintTask(_gameContext);
        
            task.SetId(_taskManagerService.GetId());
            task.SetLabel(ModuleTask.TutorialHint);
            task.Setup(tutorialStep);

            return task;
        }
    }
}
