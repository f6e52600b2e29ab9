/*
 * Checks the plumbing of a round on a GameContext built by Context, which resets the Engine clock,
 * initializes the context and beats once. The heartbeat fact uses Beat to log update order. The
 * task fact registers the task manager on the heartbeat and advances frames with Engine.Tick
 * followed by a beat; the timeline fact steps an AnimationTimeline the same way. The mediator fact
 * listens on the action signals while it dispatches event signals, checking the single action that
 * each core result leads to.
 */
using System.Collections.Generic;
using m3core.v3.api;
using m3core.v3.cmp;
using m3core.v3.game.api;
using m3core.v3.type;
using Modules.Game.Core.Context;
using Modules.Game.Core.Controller.Task.Base;
using Modules.Game.Core.Controller.Task.Base.Types;
using Modules.Game.Core.Controller.Visual.Base.Timeline;
using Modules.Game.Core.Data.Objects.Core.Packet.Base;
using Modules.Game.Core.Data.Objects.Core.Packet.Impl;
using Modules.Game.Core.Data.Objects.Entity.Api;
using Modules.Game.Core.Data.Types.Enum.Game;
using Modules.Game.Core.Data.Types.Enum.Input;
using UnityEngine;
using Xunit;

namespace Game.Tests.InGame
{
    // The rules a round rests on: the heartbeat, the tasks, and how each core result is handed on.
    public class RuleTests
    {
        /// <summary>
        /// Logs its name on each Update, then runs OnUpdate, through which a fact can change
        /// registrations in the middle of a beat.
        /// </summary>
        sealed class Beat : IUpdatableEntity
        {
            readonly string _name; readonly List<string> _log; public System.Action OnUpdate;
            public Beat(string name, List<string> log) { _name = name; _log = log; }
            public void Update() { _log.Add(_name); OnUpdate?.Invoke(); }
            public void LateUpdate() { }
            public void FixedUpdate() { }
        }

        /// <summary>
        /// Counts its Execute calls; it is one-shot unless a fact turns that off.
        /// </summary>
        sealed class CountTask : GameTask
        {
            public int Runs;
            public CountTask(GameContext context) : base(context) { SetOneShot(true); }
            protected override void Execute() { Runs++; }
        }

        static GameContext Context()
        {
            // Reset comes before the context is built, so the context starts on the restarted
            // clock.
            Engine.Reset();
            var context = new GameContext();
            context.Initialize();
            // One beat sets the heartbeat's clock to the engine's, which Reset restarted.
            context.ServiceScope.HeartbeatService.Update();
            return context;
        }

        [Fact]
        public void HeartbeatUpdatesInRegistrationOrderAndAppliesChangesOnTheNextBeat()
        {
            var context = Context();
            var heartbeat = context.ServiceScope.HeartbeatService;
            var log = new List<string>();
            var a = new Beat("a", log);
            var b = new Beat("b", log);
            var c = new Beat("c", log);
            // a and b update in the order they were registered.
            heartbeat.Register(a);
            heartbeat.Register(b);
            heartbeat.Update();
            Assert.Equal(new[] { "a", "b" }, log);

            // Changes made during a beat wait for the next one.
            b.OnUpdate = () => { heartbeat.Unregister(a); heartbeat.Register(c); b.OnUpdate = null; };
            log.Clear();
            heartbeat.Update();
            Assert.Equal(new[] { "a", "b" }, log);
            log.Clear();
            heartbeat.Update();
            Assert.Equal(new[] { "b", "c" }, log);

            // Registered twice before a beat: updated once. Unregistered before its beat: never.
            var d = new Beat("d", log);
            // d registered twice updates once, and a, registered and then unregistered before the
            // beat, never updates, leaving b, c, d.
            heartbeat.Register(d);
            heartbeat.Register(d);
            heartbeat.Register(a);
            heartbeat.Unregister(a);
            log.Clear();
            heartbeat.Update();
            Assert.Equal(new[] { "b", "c", "d" }, log);
        }

        [Fact]
        public void TaskWaitsItsDelayRunsOnceAndStopAllKeepsPermanentTasks()
        {
            var context = Context();
            context.ModelScope.TaskRegistryModel.Initialize();
            var tasks = context.ServiceScope.TaskManagerService;
            tasks.Initialize();
            // The heartbeat updates the task manager, so each Tick followed by a beat below is one
            // frame for the tasks.
            context.ServiceScope.HeartbeatService.Register(tasks);
            var completed = new List<TaskBase>();
            // Records each task that signals completion, separating tasks that finish from tasks
            // that are only stopped.
            context.EventSignalScope.TaskCompletingSignal.AddListener(completed.Add);

            var delayed = new CountTask(context);
            delayed.SetDelay(0.5f);
            var permanent = new CountTask(context);
            permanent.SetOneShot(false);
            permanent.SetPermanent(true);
            var other = new CountTask(context);
            other.SetOneShot(false);
            tasks.Start(delayed);
            tasks.Start(permanent);
            tasks.Start(other);

            // Fifteen frames fall short of the 0.5 s delay; thirty more bring a single run, and
            // the one-shot task is the only one completed.
            for (int i = 0; i < 15; i++) { Engine.Tick(); context.ServiceScope.HeartbeatService.Update(); }
            Assert.Equal(0, delayed.Runs);
            for (int i = 0; i < 30; i++) { Engine.Tick(); context.ServiceScope.HeartbeatService.Update(); }
            Assert.Equal(1, delayed.Runs);
            Assert.Equal(new TaskBase[] { delayed }, completed);

            // StopAll(false) leaves the permanent task running and stops the other without a
            // completion signal.
            tasks.StopAll(false);
            Assert.Equal(TaskState.Running, permanent.State);
            Assert.NotEqual(TaskState.Running, other.State);
            Assert.DoesNotContain(other, completed);

            // Started in the frame of a StopAll: stopped too, unless permanent.
            var late = new CountTask(context);
            late.SetDelay(0.1f);
            var latePermanent = new CountTask(context);
            latePermanent.SetDelay(0.1f);
            latePermanent.SetPermanent(true);
            // Both late tasks take ids from the manager before they are started.
            late.SetId(tasks.GetId());
            latePermanent.SetId(tasks.GetId());
            tasks.Start(late);
            tasks.Start(latePermanent);
            // Started and then stopped in the same frame: after fifteen frames the permanent task
            // has passed its 0.1 s delay and run once, while the other stays stopped.
            tasks.StopAll(false);
            for (int i = 0; i < 15; i++) { Engine.Tick(); context.ServiceScope.HeartbeatService.Update(); }
            Assert.Equal(1, latePermanent.Runs);
            Assert.Equal(TaskState.Stopped, late.State);
        }

        // A timeline's delay counts once, from its start, for appended and inserted entries alike;
        // a prepended animation moves the other entries later.
        [Fact]
        public void TimelineAddsItsDelayOnceAndPrependMovesTheOtherEntries()
        {
            var context = Context();
            var heartbeat = context.ServiceScope.HeartbeatService;
            // A nested timeline whose only entry is a no-op callback at 1 s, which gives it a
            // duration of 1 s.
            AnimationTimeline OneSecond() { var t = new AnimationTimeline(context); t.InsertCallback(1f, _ => { }); return t; }
            var timeline = new AnimationTimeline(context);
            var fired = new List<float>();
            timeline.InsertCallback(0f, _ => fired.Add(Time.time));
            timeline.SetDelay(0.5f);
            timeline.Append(OneSecond());
            // A delay of 0.5 plus the appended 1 s gives 1.5.
            Assert.Equal(1.5f, timeline.TotalDuration(), 3);
            timeline.Prepend(OneSecond());
            // The prepended second adds 1 for 2.5, with the delay still counted once.
            Assert.Equal(2.5f, timeline.TotalDuration(), 3);

            float start = Time.time;
            timeline.Start();
            // Ticks until the callback fires, for at most 200 frames.
            for (int i = 0; i < 200 && fired.Count == 0; i++) { Engine.Tick(); heartbeat.Update(); timeline.Update(); }
            // The callback inserted at 0 moves to 1 s, behind the prepended animation, and the 0.5
            // s delay brings it to 1.5 s; the 0.1 s margin allows for frame length.
            Assert.InRange(fired[0] - start, 1.5f, 1.6f);
        }

        [Fact]
        public void EventMediatorHandsEachResultOnToTheNextAction()
        {
            var context = Context();
            // Only the event mediator listens: the actions are recorded, not run.
            context.MediatorScope.GameActionMediator.Release();
            var actions = context.ActionSignalScope;
            var events = context.EventSignalScope;
            var log = new List<string>();
            actions.HandleFillSignal.AddListener(_ => log.Add("HandleFill"));
            actions.ProcessMatchesSignal.AddListener(() => log.Add("ProcessMatches"));
            actions.HandlePackagesSignal.AddListener(_ => log.Add("HandlePackages"));
            actions.CheckGameTargetStateSignal.AddListener(() => log.Add("CheckGameTargetState"));
            actions.ProcessShuffleSignal.AddListener(() => log.Add("ProcessShuffle"));
            actions.StartPlayerTurnSignal.AddListener(_ => log.Add("StartPlayerTurn"));
            actions.ProcessFireworksSignal.AddListener(() => log.Add("ProcessFireworks"));
            actions.ProcessBoostersSignal.AddListener(() => log.Add("ProcessBoosters"));
            actions.FinishGameSignal.AddListener(() => log.Add("FinishGame"));
            // The control value is logged by its name, so a turn handed back logs ControlPlayer.
            actions.ChangeGameControlSignal.AddListener(control => log.Add("Control" + control));
            actions.HandleInputSignal.AddListener((ids, coords, type, result) => log.Add("HandleInput"));
            var package = new List<IPackage> { new Package() };
            var none = new List<IPackage>();

            // Clears the log, dispatches one event and compares the whole log, so each event must
            // lead to exactly the listed action and nothing else.
            void Expect(string expected, System.Action dispatch) { log.Clear(); dispatch(); Assert.Equal(expected, string.Join(",", log)); }

            // The cascade: a fill with nothing to move goes straight on to the matches.
            Expect("ProcessMatches", () => events.FillProcessSuccessSignal.Dispatch(new CoreFillPacket { FillInstructions = new List<TrafficInstruction>() }));
            // One fill instruction means something moves, so the fill is handled first.
            Expect("HandleFill", () => events.FillProcessSuccessSignal.Dispatch(new CoreFillPacket { FillInstructions = new List<TrafficInstruction> { new TrafficInstruction(null) } }));
            Expect("ProcessMatches", () => events.FillHandlingSuccessSignal.Dispatch());
            // Packages from the matches go to handling; with none, the round checks its target.
            Expect("HandlePackages", () => events.MatchesProcessSuccessSignal.Dispatch(new CorePackagesPacket { Packages = package }));
            Expect("CheckGameTargetState", () => events.MatchesProcessSuccessSignal.Dispatch(new CorePackagesPacket { Packages = none }));

            // Steps: none left means a shuffle; a shuffle the core cannot make ends in the target check.
            Expect("ProcessShuffle", () => events.PossibleStepsProcessSuccessSignal.Dispatch(new CorePossibleStepsPacket { PossibleSteps = null }));
            // One possible step starts the player's turn.
            Expect("StartPlayerTurn", () => events.PossibleStepsProcessSuccessSignal.Dispatch(new CorePossibleStepsPacket { PossibleSteps = new List<StepMatch> { new StepMatch() } }));
            Expect("CheckGameTargetState", () => events.ShuffleProcessSuccessSignal.Dispatch(new CoreShufflePacket { IsPossibleShuffle = false }));
            // A handled shuffle goes on to the matches.
            Expect("ProcessMatches", () => events.ShuffleHandlingSuccessSignal.Dispatch());

            // A swap the core refuses gives the turn back; an idle one is handled (swapped back).
            Expect("ControlPlayer", () => events.InputProcessSuccessSignal.Dispatch(new CoreInputPacket { InputType = CoreInputType.Swap, InputResult = TypeInputResult.ERROR }));
            Expect("HandleInput", () => events.InputProcessSuccessSignal.Dispatch(new CoreInputPacket { InputType = CoreInputType.Swap, InputResult = TypeInputResult.IDLING }));

            // The end: fireworks while moves are left, then the boosters, then the finish.
            context.ModelScope.GameStateModel.NeedFireworks = true;
            Expect("ProcessFireworks", () => events.GameSuccessCompletionSignal.Dispatch(none));
            // Fireworks with packages hand them on for handling; null packages go on to the
            // boosters, and the boosters' result, here empty, leads to the finish.
            Expect("HandlePackages", () => events.FireworksProcessSuccessSignal.Dispatch(new CorePackagesPacket { Packages = package }));
            Expect("ProcessBoosters", () => events.FireworksProcessSuccessSignal.Dispatch(new CorePackagesPacket { Packages = null }));
            Expect("FinishGame", () => events.BoostersProcessSuccessSignal.Dispatch(new CorePackagesPacket { Packages = none }));
            context.ModelScope.GameStateModel.NeedFireworks = false;
            // Without fireworks a win goes straight to the finish, and a loss does too.
            Expect("FinishGame", () => events.GameSuccessCompletionSignal.Dispatch(none));
            Expect("FinishGame", () => events.GameFailureCompletionSignal.Dispatch(none, false));
        }
    }
}
