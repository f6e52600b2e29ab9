using System;
using System.Collections.Generic;
using System.Linq;
using m3core.v3.api;
using m3core.v3.type;
using System.Reflection;
using System.Threading;
using HedgehogTeam.EasyTouch;
using Host;
using Host.Scenes;
using m3core.v3.cmp;
using Modules.Game.Core.Context;
using Modules.Game.Core.Data.Types.Enum.Game;
using Modules.Game.Core.Setup;
using Modules.Game.Test.Game.View;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests.InGame
{
    // The game test scene as the host builds it: its view's buttons, touches fed to the EasyTouch
    // stand-in, and the frame loop run until the round reaches a given point.
    internal sealed class InGameHarness
    {
        public GameContext Context;
        // The type of every task and animation started, in order.
        public readonly List<string> Tasks = new List<string>();
        public Camera Camera;
        GameTestView _view;

        public static InGameHarness Boot(int levelNumber = 1)
        {
            GameTestScene.LevelNumber = levelNumber;
            Host.Boot.Start(GameTestScene.Name);
            Engine.RunFrames(2);
            var harness = new InGameHarness();
            var bootstrap = UnityEngine.Object.FindObjectOfType<GameBootstrap>();
            harness.Context = (GameContext)typeof(GameBootstrap).GetField("_gameContext", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(bootstrap);
            harness.Camera = UnityEngine.Object.FindObjectOfType<Camera>();
            harness._view = UnityEngine.Object.FindObjectOfType<GameTestView>();
            harness.Context.EventSignalScope.TaskStartingSignal.AddListener(task => harness.Tasks.Add(task.GetType().Name));
            return harness;
        }

        // Initialize, then Start: the player's first turn.
        public static InGameHarness Started(int levelNumber = 1)
        {
            var harness = Boot(levelNumber);
            harness.Click("initializeGame");
            Assert.True(harness.RunUntil(() => harness.State == GameStateType.Initialized));
            harness.Click("startGame");
            Assert.True(harness.RunUntil(() => harness.IsPlayerTurn));
            return harness;
        }

        public GameStateType State => Context.ModelScope.GameStateModel.State;
        public GameControlType Control => Context.ModelScope.GameStateModel.Control;
        public bool IsPlayerTurn => State == GameStateType.Started && Control == GameControlType.Player && Context.ModelScope.TaskRegistryModel.RegisteredTasks.size == 1;
        public int Moves => Context.ModelScope.GameProgressModel.PlayerMovesCount;
        public int Scores => Context.ModelScope.GameProgressModel.PlayerScoresCount;
        public int Turn => Context.ModelScope.PlayerActivityModel.TurnNumber;

        // Presses one of the view's buttons (_<name>Button), as a click in the scene would.
        public void Click(string name)
        {
            var field = typeof(GameTestView).GetField("_" + name + "Button", BindingFlags.NonPublic | BindingFlags.Instance);
            ((Button)field.GetValue(_view)).onClick.Invoke();
        }

        // The rules engine runs on worker threads: each frame leaves them a moment of real time.
        public bool RunUntil(Func<bool> condition, int maxFrames = 3000)
        {
            for (int i = 0; i < maxFrames; i++)
            {
                if (condition())
                    return true;
                Engine.Tick();
                Thread.Sleep(1);
            }
            return condition();
        }

        public void RunSeconds(float seconds)
        {
            float end = Time.time + seconds;
            RunUntil(() => Time.time >= end);
        }

        public Vector2 ScreenOf(PVector2 coord)
        {
            var world = Context.ModelScope.FieldModel.Stage.TransformPoint(Context.ServiceScope.GridService.GetPosition(coord));
            return Camera.WorldToScreenPoint(world);
        }

        // A finger down on one tile, a swipe onto its neighbour, and up.
        public void Swipe(PVector2 from, PVector2 to)
        {
            var a = ScreenOf(from);
            var b = ScreenOf(to);
            EasyTouch.FeedTouchStart(a);
            Engine.Tick();
            EasyTouch.FeedTouchMove(Vector2.Lerp(a, b, 0.5f));
            EasyTouch.FeedTouchMove(b);
            Engine.Tick();
            EasyTouch.FeedTouchUp(b);
            Engine.Tick();
        }

        public void Tap(PVector2 coord)
        {
            var a = ScreenOf(coord);
            EasyTouch.FeedTouchStart(a);
            Engine.Tick();
            EasyTouch.FeedTouchUp(a);
            Engine.Tick();
        }

        // The swap a possible step of this turn names: its element and the neighbour in its direction.
        public (PVector2, PVector2) PossibleSwap(Func<StepMatch, bool> which = null)
        {
            foreach (var step in Context.ModelScope.HandlingModel.HandlingPossibleMatches)
            {
                if (which != null && !which(step))
                    continue;
                var from = step.actionElements.parent.position;
                var to = Context.ServiceScope.CoreProviderService.GetElement(from, step.actionDirection).position;
                return (from, to);
            }
            return (null, null);
        }

        public m3core.v3.api.IElement ElementAt(PVector2 coord) => Context.ModelScope.CoreModel.CoreLogic.field.getBox(coord).element;

        // Repaints the field's jewels in three colours so that no line of three forms, not even
        // after a swap; then puts a fourth colour on the given cells.
        public void Paint(IEnumerable<(int, int)> xCells)
        {
            var field = Context.ModelScope.CoreModel.CoreLogic.field;
            var jewels = new List<IElement>();
            for (int i = 0; i < field.size.i; i++)
                for (int j = 0; j < field.size.j; j++)
                {
                    var e = field.getBox(new PVector2(i, j))?.element;
                    if (e != null && e.property.match && e.power == TypePower.NO_POWER)
                        jewels.Add(e);
                }
            var colors = jewels.Select(e => e.color).Distinct().OrderBy(c => c).ToArray();
            Assert.True(colors.Length >= 4);
            foreach (var e in jewels)
                e.color = colors[(e.parent.position.i + 2 * e.parent.position.j) % 3];
            foreach (var (i, j) in xCells)
                field.getBox(new PVector2(i, j)).element.color = colors[3];
        }
    }
}
