/*
 * Plays sound effects for gameplay events. Setup stores the sound manager and subscribes three
 * handlers to the game controller's event signal scope; Clear unsubscribes them and drops both
 * references. Two handlers map a numeric label to an AppSounds name: one takes the label from a
 * running task, the other from a starting animation. For some labels they also read state from
 * package or crash-effect objects. The third handler maps the last reached star index to a sound.
 * Each handler calls PlaySfx only for a non-empty name, so unmatched labels play nothing.
 */
using Common.Tools.Singleton;
using Modules.App.Context;
using Modules.App.Models.Types.Const;
using Modules.App.Services.Audio;
using Modules.App.Services.Game;
using Modules.Game.Core.Context.Scope.Signals;
using Modules.Game.Core.Controller.Task.Base;
using Modules.Game.Core.Controller.Task.Impl.Gameplay.Packages.Base;
using Modules.Game.Core.Controller.Visual.Base;
using Modules.Game.Core.Controller.Visual.Impl.Effects.Hindrances;
using m3core.v3.cmp;
using m3core.v3.game.cmp;
using m3core.v3.type;
using System.Collections.Generic;

namespace Modules.States.InGame.Game
{
    public class GameSoundController
    {
        /// <summary>
        /// Read by every handler. It is set only between Setup and Clear, which is exactly when the
        /// handlers are subscribed.
        /// </summary>
        private SoundManager _soundManager;

        /// <summary>
        /// Held so Clear removes the listeners from the same scope that Setup added them to.
        /// </summary>
        private EventSignalScope _gameEventSignalScope;

        //==============================================================================================================
        // Constructors
        //==============================================================================================================

        public GameSoundController()
        {
        }

        //==============================================================================================================
        // Setup & Clear methods
        //==============================================================================================================

        public void Setup(SoundManager soundManager, GameController gameController)
        {
            _soundManager = soundManager;
            _gameEventSignalScope = gameController.GameEventSignalScope;
            
            // One listener per handler; Clear removes the same three.
            _gameEventSignalScope.TaskRunningSignal.AddListener(Game_TaskRunning);
            _gameEventSignalScope.AnimationStartingSignal.AddListener(Game_AnimationStarting);
            _gameEventSignalScope.PlayerScoresCountChangedSignal.AddListener(Game_PlayerScoresCountChanged);
        }

        public void Clear()
        {
            // Lets Clear run when Setup never ran, or a second time, without touching a null
            // scope.
            if (_gameEventSignalScope != null)
            {
                _gameEventSignalScope.TaskRunningSignal.RemoveListener(Game_TaskRunning);
                _gameEventSignalScope.AnimationStartingSignal.RemoveListener(Game_AnimationStarting);
                _gameEventSignalScope.PlayerScoresCountChangedSignal.RemoveListener(Game_PlayerScoresCountChanged);
            }

            _gameEventSignalScope = null;
            // After this the handlers are already detached, so nothing reads the null manager.
            _soundManager = null;
        }

        //==============================================================================================================
        // Event handlers
        //==============================================================================================================

        private void Game_TaskRunning(TaskBase task)
        {
            // A null task is ignored before its Label is read.
            if (task == null)
            {
                return;
            }

            // An empty name stands for no sound, and the check before PlaySfx skips the call.
            string sfx = string.Empty;

            switch (task.Label)
            {
                case 114:
                    sfx = AppSounds.MatchIncorrect;
                    break;

                case 113:
                    sfx = AppSounds.MatchClick;
                    break;

                case 117:
                case 118:
                case 119:
                case 120:
                case 121:
                    // All five labels share this branch, and the cast requires the task to be an
                    // ActionPackageTask. Another task type under these labels throws
                    // InvalidCastException.
                    ActionPackageTask actionPackageTask = (ActionPackageTask) task;
                    Package package = actionPackageTask.Package;
                    PackageState packageState = package.packageState;

                    // An ACTIVE package plays the broken-match sound and a PASSIVE one plays a
                    // sound chosen by its index. Any other package state plays nothing.
                    if (packageState == PackageState.ACTIVE)
                    {
                        sfx = AppSounds.MatchBroken;
                    }
                    else if (packageState == PackageState.PASSIVE)
                    {
                        int packageIndex = package.packageIndex;

                        // Indexes 0 through 6 map to the first seven passive sounds, and every
                        // index of 7 or more shares the eighth. For example, index 3 gives
                        // MatchPassive4 and index 9 gives MatchPassive8. A negative index passes
                        // this test but matches no case, so it stays silent.
                        if (packageIndex < 7)
                        {
                            switch (packageIndex)
                            {
                                case 0:
                                    sfx = AppSounds.MatchPassive1;
                                    break;
                                case 1:
                                    sfx = AppSounds.MatchPassive2;
                                    break;
                                case 2:
                                    sfx = AppSounds.MatchPassive3;
                                    break;
                                case 3:
                                    sfx = AppSounds.MatchPassive4;
                                    break;
                                case 4:
                                    sfx = AppSounds.MatchPassive5;
                                    break;
                                case 5:
                                    sfx = AppSounds.MatchPassive6;
                                    break;
                                case 6:
                                    sfx = AppSounds.MatchPassive7;
                                    break;
                            }
                        }
                        else
                        {
                            sfx = AppSounds.MatchPassive8;
                        }
                    }
                    break;

                case 124:
                    sfx = AppSounds.ActClusterBooster;
                    break;

                case 115:
                    sfx = AppSounds.ShufflingSfx;
                    break;

                default:
                    break;
            }

            if (!string.IsNullOrEmpty(sfx))
            {
                _soundManager.PlaySfx(sfx);
            }
        }

        private void Game_AnimationStarting(AnimationBase animation)
        {
            // A null animation is ignored before its Label is read.
            if (animation == null)
            {
                return;
            }

            // Uses the same empty-means-silent convention as the task handler.
            string sfx = string.Empty;

            switch (animation.Label)
            {
                case 230:
                    // The cast requires label 230 to arrive only with a BaseCrashEffect. Its Level
                    // 0, 1 or 2 selects the first, second or third base destruction sound, and any
                    // other level leaves the name empty.
                    BaseCrashEffect baseCrashEffect = (BaseCrashEffect) animation;

                    switch (baseCrashEffect.Level)
                    {
                        case 0:
                            sfx = AppSounds.DestructionBase1;
                            break;
                        case 1:
                            sfx = AppSounds.DestructionBase2;
                            break;
                        case 2:
                            sfx = AppSounds.DestructionBase3;
                            break;
                    }
                    break;

                case 231:
                    sfx = AppSounds.DestructionStone;
                    break;

                case 232:
                    // Label 232 follows the same pattern with a FreezeCrashEffect: levels 0 to 2
                    // pick the three freeze sounds, and other levels play nothing.
                    FreezeCrashEffect freezeCrashEffect = (FreezeCrashEffect) animation;

                    switch (freezeCrashEffect.Level)
                    {
                        case 0:
                            sfx = AppSounds.DestructionFreeze1;
                            break;
                        case 1:
                            sfx = AppSounds.DestructionFreeze2;
                            break;
                        case 2:
                            sfx = AppSounds.DestructionFreeze3;
                            break;
                    }
                    break;

                case 233:
                    sfx = AppSounds.DestrutionLocked;
                    break;

                case 236:
                    sfx = AppSounds.DestructionStopper;
                    break;

                case 234:
                    sfx = AppSounds.DestructionMoss;
                    break;

                case 235:
                    sfx = AppSounds.SpawnMoss;
                    break;

                case 240:
                    sfx = AppSounds.AppBasicBooster;
                    break;

                case 241:
                    sfx = AppSounds.AppClusterBooster;
                    break;

                case 242:
                    sfx = AppSounds.AppColorBooster;
                    break;

                case 250:
                    sfx = AppSounds.ActLinearBooster;
                    break;

                case 251:
                    sfx = AppSounds.ActTBooster;
                    break;

                case 252:
                    sfx = AppSounds.ActColorBooster;
                    break;

                case 135:
                    sfx = AppSounds.ComboCluster;
                    break;

                case 126:
                    sfx = AppSounds.ComboLLBooster;
                    break;

                case 127:
                    sfx = AppSounds.ComboLinearTLBooster;
                    break;

                case 128:
                    sfx = AppSounds.CcomboLinearColourBooster;
                    break;

                case 129:
                    sfx = AppSounds.ComboLinearClusterBooster;
                    break;

                case 130:
                    sfx = AppSounds.ComboBomb;
                    break;

                case 131:
                    sfx = AppSounds.ComboTL_TLBooster;
                    break;

                case 132:
                    sfx = AppSounds.ComboT_CusterBomb;
                    break;

                case 133:
                    sfx = AppSounds.Combo_BombColourColourBooster;
                    break;

                case 134:
                    sfx = AppSounds.Combo_ColorBombClusterBooster;
                    break;

                case 300:
                    sfx = AppSounds.ActFrobbscottle;
                    break;

                case 301:
                    sfx = AppSounds.ActSnozzcumber;
                    break;

                case 302:
                    sfx = AppSounds.ActCase;
                    break;

                case 303:
                    sfx = AppSounds.ActNet;
                    break;

                case 304:
                    sfx = AppSounds.ActTrumpet;
                    break;

                case 203:
                    sfx = AppSounds.HintsSfx;
                    break;

                case 320:
                    // Label 320 is listed but keeps the name empty, so it plays nothing, the same
                    // as an unlisted label.
                    sfx = string.Empty;
                    break;

                default:
                    break;
            }

            // Only labels that resolved to a name reach the sound manager.
            if (!string.IsNullOrEmpty(sfx))
            {
                _soundManager.PlaySfx(sfx);
            }
        }
        
        private void Game_PlayerScoresCountChanged(int scores, bool starsWasChecked, List<int> starsCheckedIndexes, bool starsSuccess)
        {
            // When no star was checked, the lookup is skipped and the list is not touched.
            if (!starsWasChecked)
            {
                return;
            }

            // Reads only the last entry, so the list must hold at least one index when
            // starsWasChecked is true, or indexing throws ArgumentOutOfRangeException. Indexes 0,
            // 1 and 2 pick the first, second and third star sounds; any other index plays nothing.
            int index = starsCheckedIndexes[starsCheckedIndexes.Count - 1];
            string sfx = string.Empty;

            switch (index)
            {
                case 0:
                    sfx = AppSounds.AppStar1;
                    break;

                case 1:
                    sfx = AppSounds.AppStar2;
                    break;

                case 2:
                    sfx = AppSounds.AppStar3;
                    break;

                default:
                    break;
            }

            if (!string.IsNullOrEmpty(sfx))
            {
                _soundManager.PlaySfx(sfx);
            }
        }
    }
}
