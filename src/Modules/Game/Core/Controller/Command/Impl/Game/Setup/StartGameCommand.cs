/*
 * Starts or restarts a level. In the None state it does nothing. Otherwise a running game is
 * finished and the session is reset, then the core is restarted and its preset cached. Basic
 * highlighting with selection is enabled, and the progress model is filled from the core's target.
 * A preset-field task and a player-activity watcher task start together and input is subscribed at
 * once, but the started state and gameplay start are dispatched only when the preset task
 * completes.
 */
using Modules.Game.Core.Context;
using Modules.Game.Core.Controller.Task.Base;
using Modules.Game.Core.Controller.Task.Base.Types;
using Modules.Game.Core.Controller.Task.Impl.Gameplay.Field;
using Modules.Game.Core.Controller.Command.Base;
using Modules.Game.Core.Data.Types.Const.Actor;
using Modules.Game.Core.Data.Types.Enum.Highlight;
using Modules.Game.Core.Data.Types.Enum.Game;
using System;
using m3core.v3.api;
using m3core.v3.type;
using m3core.v3.cmp;
using System.Collections.Generic;

namespace Modules.Game.Core.Controller.Command.Impl.Game.Setup
{
    // ----------------------------------------------------------------------
    // Class : StartGameCommand
    // ----------------------------------------------------------------------
    // Implementation of command.
    // ----------------------------------------------------------------------
    public class StartGameCommand : CommandBase
    {
        // Constructor ----------------------------------------------------
        public StartGameCommand(GameContext gameContext) : base(gameContext)
        {

        }
        
        
        
        // Functions ------------------------------------------------------
        public void Execute(float delay)
        {
            if (_gameStateModel.State == GameStateType.None)
            {
                return;
            }
            
            // A game in the Initialized or Finished state goes straight to reset; only a running
            // one is finished first.
            if (_gameStateModel.State == GameStateType.Started)
            {
                _finishGameSignal.Dispatch();
            }
            
            _resetGameSignal.Dispatch();
            
            SetupPreset();
            SetupHighlight();
            SetupGameProgress();
            
            var taskPreset = _taskProviderService.GetPresetFieldTask();
            // Started and the gameplay start wait for the preset task; false marks a fresh start,
            // in contrast to the true passed by ContinueGameCommand.
            taskPreset.SetOnComplete(delegate(TaskBase task)
            {
                _changeGameStateSignal.Dispatch(GameStateType.Started);
                _startGamePlaySignal.Dispatch(false, delay);
            });

            var taskWatcher = _taskProviderService.GetWatchPlayerActivityTask();

            _taskManagerService.Start(taskPreset);
            _taskManagerService.Start(taskWatcher);
            
            // Input is subscribed before the preset task completes; the press and swipe handling
            // in FilterInputCommand still ignores gestures unless game control is Player.
            _inputManagerService.Subscribe();
        }
        
        
        
        private void SetupPreset()
        {
            // The core is restarted and the value it returns is cached as the preset.
            _gameCacheModel.Preset = _coreProviderService.Restart(false);
        }

        private void SetupHighlight()
        {
            _changeHighlightSignal.Dispatch(
                HighlightType.Basic, true
            );
        }
        
        private void SetupGameProgress()
        {
            var target = _coreProviderService.GetTarget();
            
            var starBorders = target.stars;
            var configuration = target.configuration;
            var limitation = target.limitation;
            
            // List.Find returns the first match or null; the USER_SCORE result is read below
            // without a null check, so the target configuration must contain one.
            var trSettingUser = configuration.Find(delegate (TrSetting settings)
            {
                return settings.type == TypeTrSetting.USER_SCORE;
            });
            
            var trSettingScores = configuration.Find(delegate (TrSetting settings)
            {
                return settings.type == TypeTrSetting.SCORE;
            });
            
            var trSettingFloors = configuration.Find(delegate (TrSetting settings)
            {
                return settings.type == TypeTrSetting.FLOOR;
            });
            
            var trSettingElements = configuration.FindAll(delegate (TrSetting settings)
            {
                return settings.type == TypeTrSetting.ELEMENT;
            });

            // Moves start at the limitation's base value, the player score at the user-score
            // setting's collected count, and the star index list starts empty and unsuccessful.
            _gameProgressModel.PlayerMovesCount = limitation.baseValue; 
            _gameProgressModel.PlayerScoresCount = trSettingUser.collected;
            _gameProgressModel.PlayerScoresStars = starBorders;
            _gameProgressModel.PlayerScoresStarsIndexes = new List<int>();
            _gameProgressModel.PlayerScoresStarsSuccess = false;

            // Each target that is present is stored as a Clone of its configuration entry, and the
            // Update*ProgressCommand classes then increment those stored settings.
            if (trSettingScores != null)
            {
                _gameProgressModel.TargetScoresProgress = trSettingScores.Clone();
            }
            
            if (trSettingFloors != null)
            {
                _gameProgressModel.TargetFloorsProgress = trSettingFloors.Clone();
            }
            
            // FindAll returns an empty list when there are no ELEMENT settings, so the model then
            // holds an empty list and element collection finds no match.
            if (trSettingElements != null)
            {
                var count = trSettingElements.Count;
                var cloned = new List<TrSetting>(count);
                
                for (int i = 0, c = trSettingElements.Count; i < c; i++)
                {
                    var trSetting = trSettingElements[i];
                    var trSettingCl = trSetting.Clone();
                    
                    cloned.Add(trSettingCl);
                }

                _gameProgressModel.TargetElementsProgress = cloned;
            }
        }
    }
}
