using Modules.Game.Core.Context.Scope;
using Modules.Game.Core.Context.Scope.Signals;
using Modules.Game.Core.Controller.Command.Impl.Game.Control;
using Modules.Game.Core.Controller.Command.Impl.Game.Progress;
using Modules.Game.Core.Controller.Command.Impl.Game.Setup;
using Modules.Game.Core.Controller.Command.Impl.Game.State;
using Modules.Game.Core.Controller.Command.Impl.Highlight;
using Modules.Game.Core.Controller.Command.Impl.Input;
using Modules.Game.Core.Controller.Command.Impl.Input.Selection;
using Modules.Game.Core.Controller.Command.Impl.Player.Activity;
using Modules.Game.Core.Controller.Command.Impl.Player.Moves;
using Modules.Game.Core.Controller.Command.Impl.Player.Scores;
using Modules.Game.Core.Controller.Command.Impl.Player.Turn;
using Modules.Game.Core.Controller.Command.Impl.PowerUp;
using Modules.Game.Core.Controller.Command.Impl.Tutorial;
using Modules.Game.Core.Data.Types.Enum.Game;
using Modules.Game.Core.Data.Types.Enum.Highlight;
using Modules.Game.Core.Data.Types.Enum.Input;
using Modules.Game.Core.Data.Types.Enum.Player;
using Modules.Game.Core.Model.Actor;
using Modules.Game.Core.Model.Animation;
using Modules.Game.Core.Model.AssetLibrary;
using Modules.Game.Core.Model.Binding;
using Modules.Game.Core.Model.Core;
using Modules.Game.Core.Model.Field;
using Modules.Game.Core.Model.Handling;
using Modules.Game.Core.Model.Heartbeat;
using Modules.Game.Core.Model.Highlight;
using Modules.Game.Core.Model.Hint;
using Modules.Game.Core.Model.Input;
using Modules.Game.Core.Model.Player;
using Modules.Game.Core.Model.PowerUp;
using Modules.Game.Core.Model.Pool;
using Modules.Game.Core.Model.Settings;
using Modules.Game.Core.Model.State;
using Modules.Game.Core.Model.Task;
using Modules.Game.Core.Model.Tutorial;
using Modules.Game.Core.Service.Actor;
using Modules.Game.Core.Service.Animation;
using Modules.Game.Core.Service.AssetLibrary;
using Modules.Game.Core.Service.Binding;
using Modules.Game.Core.Service.Core;
using Modules.Game.Core.Service.Grid;
using Modules.Game.Core.Service.Heartbeat;
using Modules.Game.Core.Service.Highlight;
using Modules.Game.Core.Service.Input;
using Modules.Game.Core.Service.Task;
using Modules.Game.Core.Service.View;
using Common.Tools.Signal.Impl;

namespace Modules.Game.Core.Context.Base
{
    /// <summary>
    /// Базовый класс для внедрения зависимостей контекста
    /// </summary>
    public abstract class ContextInjectBase
    {
        // Базовый контекст
        protected GameContext _gameContext;

        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="gameContext"></param>
        protected ContextInjectBase(GameContext gameContext)
        {
            // Every model, command, signal and service property in this class is expression-bodied
            // and reads through this field on each access, going through the matching scope of the
            // context. Nothing is cached here. So if the context later swaps a scope or an entry
            // inside one, derived classes see the new object on their next read. The constructor
            // does not check the argument. A null context is accepted, and the failure only shows
            // later as a NullReferenceException on the first property read. The same goes for a
            // scope that is still null when a property is read. Derived classes should therefore
            // avoid touching these properties in their own constructors until the context has
            // filled its scopes. The field is protected and not readonly, so a derived class can
            // reassign it, and every property then follows the new context at once.
            _gameContext = gameContext;
        }

        #region Scopes

        // Скоуп моделей
        private ModelScope _modelScope => _gameContext.ModelScope;
        
        // Скоуп команд
        private CommandScope _commandScope => _gameContext.CommandScope;

        // Скоуп сигналов событий
        private EventSignalScope _eventSignalScope => _gameContext.EventSignalScope;

        // Скоуп сигналов действий
        private ActionSignalScope _actionSignalScope => _gameContext.ActionSignalScope;

        // Скоуп сервисов
        private ServiceScope _serviceScope => _gameContext.ServiceScope;

        #endregion

        #region Model

        /// <summary>
        /// Модель настроек игры
        /// </summary>
        protected GameSettingsModel _gameSettingsModel => _modelScope.GameSettingsModel;

        /// <summary>
        /// Модель состояния игры
        /// </summary>
        protected GameStateModel _gameStateModel => _modelScope.GameStateModel;

        /// <summary>
        /// Модель прогресса игры
        /// </summary>
        protected GameProgressModel _gameProgressModel => _modelScope.GameProgressModel;

        /// <summary>
        /// Модель реестра задач
        /// </summary>
        protected TaskRegistryModel _taskRegistryModel => _modelScope.TaskRegistryModel;

        /// <summary>
        /// Модель реестра анимаций
        /// </summary>
        protected AnimationRegistryModel _animationRegistryModel => _modelScope.AnimationRegistryModel;

        /// <summary>
        /// Модель реестра актёров
        /// </summary>
        protected ActorRegistryModel _actorRegistryModel => _modelScope.ActorRegistryModel;

        /// <summary>
        /// Модель ввода
        /// </summary>
        protected InputModel _inputModel => _modelScope.InputModel;

        /// <summary>
        /// Модель выбора ввода
        /// </summary>
        protected InputSelectionModel _inputSelectionModel => _modelScope.InputSelectionModel;

        /// <summary>
        /// Модель привязки
        /// </summary>
        protected BindingModel _bindingModel => _modelScope.BindingModel;

        /// <summary>
        /// Модель библиотеки ассетов
        /// </summary>
        protected AssetLibraryModel _assetLibraryModel => _modelScope.AssetLibraryModel;

        /// <summary>
        /// Модель пула
        /// </summary>
        protected PoolModel _poolModel => _modelScope.PoolModel;

        /// <summary>
        /// Модель ядра
        /// </summary>
        protected CoreModel _coreModel => _modelScope.CoreModel;

        /// <summary>
        /// Модель процессов ядра
        /// </summary>
        protected CoreProcessModel _coreProcessModel => _modelScope.CoreProcessModel;

        /// <summary>
        /// Модель кэша игры
        /// </summary>
        protected GameCacheModel _gameCacheModel => _modelScope.GameCacheModel;

        /// <summary>
        /// Модель активности игрока
        /// </summary>
        protected PlayerActivityModel _playerActivityModel => _modelScope.PlayerActivityModel;

        /// <summary>
        /// Модель поля
        /// </summary>
        protected FieldModel _fieldModel => _modelScope.FieldModel;

        /// <summary>
        /// Модель обработки
        /// </summary>
        protected HandlingModel _handlingModel => _modelScope.HandlingModel;

        /// <summary>
        /// Модель реестра событий жизненного цикла
        /// </summary>
        protected HeartbeatRegistryModel _heartbeatRegistryModel => _modelScope.HeartbeatRegistryModel;

        /// <summary>
        /// Модель выделения
        /// </summary>
        protected HighlightModel _highlightModel => _modelScope.HighlightModel;

        /// <summary>
        /// Модель подсказки
        /// </summary>
        protected HintModel _hintModel => _modelScope.HintModel;

        /// <summary>
        /// Модель усиления
        /// </summary>
        protected PowerUpModel _powerUpModel => _modelScope.PowerUpModel;

        /// <summary>
        /// Модель обучения
        /// </summary>
        protected TutorialModel _tutorialModel => _modelScope.TutorialModel;

        #endregion

        #region Command

        #region Game

        /// <summary>
        /// Команда инициализации игры
        /// </summary>
        protected InitializeGameCommand _initializeGameCommand => _commandScope.InitializeGameCommand;

        /// <summary>
        /// Команда запуска игры
        /// </summary>
        protected StartGameCommand _startGameCommand => _commandScope.StartGameCommand;

        /// <summary>
        /// Команда возобновления игры
        /// </summary>
        protected ContinueGameCommand _continueGameCommand => _commandScope.ContinueGameCommand;

        /// <summary>
        /// Команда сброса игры
        /// </summary>
        protected ResetGameCommand _resetGameCommand => _commandScope.ResetGameCommand;

        /// <summary>
        /// Команда завершения игры
        /// </summary>
        protected FinishGameCommand _finishGameCommand => _commandScope.FinishGameCommand;

        /// <summary>
        /// Команда освобождения игры
        /// </summary>
        protected ReleaseGameCommand _releaseGameCommand => _commandScope.ReleaseGameCommand;

        /// <summary>
        /// Команда изменения состояния игры
        /// </summary>
        protected ChangeGameStateCommand _changeGameStateCommand => _commandScope.ChangeGameStateCommand;

        /// <summary>
        /// Команда изменения режима управления игры
        /// </summary>
        protected ChangeGameControlCommand _changeGameControlCommand => _commandScope.ChangeGameControlCommand;

        /// <summary>
        /// Команда проверки состояния цели игры
        /// </summary>
        protected CheckGameTargetStateCommand _checkGameTargetStateCommand => _commandScope.CheckGameTargetStateCommand;

        #endregion

        #region Player

        #region Turn

        /// <summary>
        /// Команда запуска хода игрока
        /// </summary>
        protected StartPlayerTurnCommand _startPlayerTurnCommand => _commandScope.StartPlayerTurnCommand;

        /// <summary>
        /// Команда завершения хода игрока
        /// </summary>
        protected EndPlayerTurnCommand _endPlayerTurnCommand => _commandScope.EndPlayerTurnCommand;

        #endregion

        #region Moves

        /// <summary>
        /// Команда изменения ходов игрока
        /// </summary>
        protected ChangePlayerMovesCommand _changePlayerMovesCommand => _commandScope.ChangePlayerMovesCommand;

        /// <summary>
        /// Команда увеличения количества дополнительных ходов
        /// </summary>
        protected AddPlayerExtraMovesCommand _addPlayerExtraMovesCommand => _commandScope.AddPlayerExtraMovesCommand;

        #endregion

        #region Scores

        /// <summary>
        /// Команда изменения очков игрока
        /// </summary>
        protected ChangePlayerScoresCommand _changePlayerScoresCommand => _commandScope.ChangePlayerScoresCommand;

        #endregion

        #endregion

        #region Input

        /// <summary>
        /// Команда фильтрации ввода
        /// </summary>
        protected FilterInputCommand _filterInputCommand => _commandScope.FilterInputCommand;

        /// <summary>
        /// Команда обработки ввода
        /// </summary>
        protected HandleInputCommand _handleInputCommand => _commandScope.HandleInputCommand;

        #endregion

        #region PowerUp

        /// <summary>
        /// Команда активации усиления
        /// </summary>
        protected ActivatePowerUpCommand _activatePowerUpCommand => _commandScope.ActivatePowerUpCommand;

        /// <summary>
        /// Команда деактивации усиления
        /// </summary>
        protected DeactivatePowerUpCommand _deactivatePowerUpCommand => _commandScope.DeactivatePowerUpCommand;

        #endregion

        #region Input Selection

        /// <summary>
        /// Команда попытки выбора ввода
        /// </summary>
        protected TrySelectInputCommand _trySelectInputCommand => _commandScope.TrySelectInputCommand;

        /// <summary>
        /// Команда подтверждения выбора ввода
        /// </summary>
        protected ApproveInputSelectionCommand _approveInputSelectionCommand => _commandScope.ApproveInputSelectionCommand;

        /// <summary>
        /// Команда сброса выбора ввода
        /// </summary>
        protected ResetInputSelectionCommand _resetInputSelectionCommand => _commandScope.ResetInputSelectionCommand;

        #endregion

        #region Game Progress

        /// <summary>
        /// Команда обновления прогресса целевых очков
        /// </summary>
        protected UpdateTargetScoresProgressCommand _updateTargetScoresProgressCommand => _commandScope.UpdateTargetScoresProgressCommand;

        /// <summary>
        /// Команда обновления прогресса целевых полов
        /// </summary>
        protected UpdateTargetFloorsProgressCommand _updateTargetFloorsProgressCommand => _commandScope.UpdateTargetFloorsProgressCommand;

        /// <summary>
        /// Команда обновления прогресса целевых элементов
        /// </summary>
        protected UpdateTargetElementsProgressCommand _updateTargetElementsProgressCommand => _commandScope.UpdateTargetElementsProgressCommand;

        #endregion

        #region Highlight

        /// <summary>
        /// Команда выделения эффекта усиления
        /// </summary>
        protected HighlightPowerUpAffectCommand _highlightPowerUpAffectCommand => _commandScope.HighlightPowerUpAffectCommand;

        /// <summary>
        /// Команда изменения выделения
        /// </summary>
        protected ChangeHighlightCommand _changeHighlightCommand => _commandScope.ChangeHighlightCommand;

        #endregion

        #region Player Activity

        /// <summary>
        /// Команда обновления активности игрока
        /// </summary>
        protected UpdatePlayerActivityCommand _updatePlayerActivityCommand => _commandScope.UpdatePlayerActivityCommand;

        #endregion

        #region Tutorial

        /// <summary>
        /// Команда запуска обучения
        /// </summary>
        protected StartTutorialCommand _startTutorialCommand => _commandScope.StartTutorialCommand;

        /// <summary>
        /// Команда запуска шага обучения
        /// </summary>
        protected StartTutorialStepCommand _startTutorialStepCommand => _commandScope.StartTutorialStepCommand;

        /// <summary>
        /// Команда завершения шага обучения
        /// </summary>
        protected EndTutorialStepCommand _endTutorialStepCommand => _commandScope.EndTutorialStepCommand;

        /// <summary>
        /// Команда изменения шага обучения
        /// </summary>
        protected ChangeTutorialStepCommand _changeTutorialStepCommand => _commandScope.ChangeTutorialStepCommand;

        /// <summary>
        /// Команда выделения подсказок обучения
        /// </summary>
        protected HighlightTutorialHintsCommand _highlightTutorialHintsCommand => _commandScope.HighlightTutorialHintsCommand;

        #endregion

        #endregion

        #region Signal

        #region Action Signal
        
#region Game

/// <summary>
/// Сигнал инициализации игры
/// </summary>
protected Signal<Data.Objects.VO.Initialize.InitializeGameVO> _initializeGameSignal => _actionSignalScope.InitializeGameSignal;

/// <summary>
/// Сигнал запуска игры
/// </summary>
protected Signal<float> _startGameSignal => _actionSignalScope.StartGameSignal;

/// <summary>
/// Сигнал запуска игры
/// </summary>
protected Signal<bool, float> _startGamePlaySignal => _actionSignalScope.StartGamePlaySignal;

/// <summary>
/// Сигнал возобновления игры
/// </summary>
protected Signal<float> _continueGameSignal => _actionSignalScope.ContinueGameSignal;

/// <summary>
/// Сигнал освобождения игры
/// </summary>
protected Signal _releaseGameSignal => _actionSignalScope.ReleaseGameSignal;

/// <summary>
/// Сигнал завершения игры
/// </summary>
protected Signal _finishGameSignal => _actionSignalScope.FinishGameSignal;

/// <summary>
/// Сигнал сброса игры
/// </summary>
protected Signal _resetGameSignal => _actionSignalScope.ResetGameSignal;

/// <summary>
/// Сигнал изменения состояния игры
/// </summary>
protected Signal<GameStateType> _changeGameStateSignal => _actionSignalScope.ChangeGameStateSignal;

/// <summary>
/// Сигнал изменения режима управления игры
/// </summary>
protected Signal<GameControlType> _changeGameControlSignal => _actionSignalScope.ChangeGameControlSignal;

/// <summary>
/// Сигнал проверки состояния цели игры
/// </summary>
protected Signal _checkGameTargetStateSignal => _actionSignalScope.CheckGameTargetStateSignal;

/// <summary>
/// Сигнал обновления активности игрока
/// </summary>
protected Signal _updatePlayerActivitySignal => _actionSignalScope.UpdatePlayerActivitySignal;

#endregion

#region Player

#region Turn

/// <summary>
/// Сигнал запуска хода игрока
/// </summary>
protected Signal<System.Collections.Generic.List<m3core.v3.cmp.StepMatch>> _startPlayerTurnSignal => _actionSignalScope.StartPlayerTurnSignal;

/// <summary>
/// Сигнал завершения хода игрока
/// </summary>
protected Signal _endPlayerTurnSignal => _actionSignalScope.EndPlayerTurnSignal;

#endregion

#region Moves

/// <summary>
/// Сигнал изменения ходов игрока
/// </summary>
protected Signal<int, MovesChangeType> _changePlayerMovesSignal => _actionSignalScope.ChangePlayerMovesSignal;

/// <summary>
/// Сигнал увеличения количества дополнительных ходов
/// </summary>
protected Signal _addPlayerExtraMovesSignal => _actionSignalScope.AddPlayerExtraMovesSignal;

#endregion

#region Scores

/// <summary>
/// Сигнал изменения очков игрока
/// </summary>
protected Signal<int> _changePlayerScoresSignal => _actionSignalScope.ChangePlayerScoresSignal;

#endregion

#endregion

#region PowerUp

/// <summary>
/// Сигнал активации усиления
/// </summary>
protected Signal<m3core.v3.type.TypePower> _activatePowerUpSignal => _actionSignalScope.ActivatePowerUpSignal;

/// <summary>
/// Сигнал деактивации усиления
/// </summary>
protected Signal _deactivatePowerUpSignal => _actionSignalScope.DeactivatePowerUpSignal;

#endregion

#region Input

#region Input Selection

/// <summary>
/// Сигнал попытки выбора ввода
/// </summary>
protected Signal<m3core.v3.cmp.PVector2> _trySelectInputSignal => _actionSignalScope.TrySelectInputSignal;

/// <summary>
/// Сигнал подтверждения выбора ввода
/// </summary>
protected Signal<bool> _approveInputSelectionSignal => _actionSignalScope.ApproveInputSelectionSignal;

/// <summary>
/// Сигнал сброса выбора ввода
/// </summary>
protected Signal _resetInputSelectionSignal => _actionSignalScope.ResetInputSelectionSignal;

#endregion

#region Core

#region Process

/// <summary>
/// Сигнал обработки заполнения
/// </summary>
protected Signal _processFillSignal => _actionSignalScope.ProcessFillSignal;

/// <summary>
/// Сигнал обработки совпадений
/// </summary>
protected Signal _processMatchesSignal => _actionSignalScope.ProcessMatchesSignal;

/// <summary>
/// Сигнал обработки бустеров
/// </summary>
protected Signal _processBoostersSignal => _actionSignalScope.ProcessBoostersSignal;

/// <summary>
/// Сигнал обработки фейерверков
/// </summary>
protected Signal _processFireworksSignal => _actionSignalScope.ProcessFireworksSignal;

/// <summary>
/// Сигнал обработки ввода
/// </summary>
protected Signal<System.Int32[], m3core.v3.cmp.PVector2[], CoreInputType> _processInputSignal => _actionSignalScope.ProcessInputSignal;

/// <summary>
/// Сигнал обработки возможных шагов
/// </summary>
protected Signal _processPossibleStepsSignal => _actionSignalScope.ProcessPossibleStepsSignal;

/// <summary>
/// Сигнал обработки перемешивания
/// </summary>
protected Signal _processShuffleSignal => _actionSignalScope.ProcessShuffleSignal;

#endregion

#region Handle

/// <summary>
/// Сигнал обработки заполнения
/// </summary>
protected Signal<System.Collections.Generic.List<m3core.v3.cmp.TrafficInstruction>> _handleFillSignal => _actionSignalScope.HandleFillSignal;

/// <summary>
/// Сигнал обработки ввода
/// </summary>
protected Signal<System.Int32[], m3core.v3.cmp.PVector2[], CoreInputType, m3core.v3.type.TypeInputResult> _handleInputSignal => _actionSignalScope.HandleInputSignal;

/// <summary>
/// Сигнал обработки перемешивания
/// </summary>
protected Signal<System.Collections.Generic.List<m3core.v3.game.api.GElement>> _handleShuffleSignal => _actionSignalScope.HandleShuffleSignal;

/// <summary>
/// Сигнал обработки пакетов
/// </summary>
protected Signal<System.Collections.Generic.List<m3core.v3.api.IPackage>> _handlePackagesSignal => _actionSignalScope.HandlePackagesSignal;

#endregion

#endregion

#region Game Progress

/// <summary>
/// Сигнал обновления прогресса целевых очков
/// </summary>
protected Signal<int> _updateTargetScoresProgressSignal => _actionSignalScope.UpdateTargetScoresProgressSignal;

/// <summary>
/// Сигнал обновления прогресса целевых полов
/// </summary>
protected Signal<m3core.v3.cmp.ActionUnitSub> _updateTargetFloorsProgressSignal => _actionSignalScope.UpdateTargetFloorsProgressSignal;

/// <summary>
/// Сигнал обновления прогресса целевых элементов
/// </summary>
protected Signal<m3core.v3.cmp.ActionUnit> _updateTargetElementsProgressSignal => _actionSignalScope.UpdateTargetElementsProgressSignal;

#endregion

#region Highlight

/// <summary>
/// Сигнал выделения эффекта усиления
/// </summary>
protected Signal _highlightPowerUpAffectSignal => _actionSignalScope.HighlightPowerUpAffectSignal;

/// <summary>
/// Сигнал изменения выделения
/// </summary>
protected Signal<HighlightType, bool> _changeHighlightSignal => _actionSignalScope.ChangeHighlightSignal;

/// <summary>
/// Сигнал обработки подсказки совпадений
/// </summary>
protected Signal<System.Collections.Generic.List<m3core.v3.cmp.StepMatch>> _handleMatchHintSignal => _actionSignalScope.HandleMatchHintSignal;

/// <summary>
/// Сигнал обработки подсказки обучения
/// </summary>
protected Signal<m3core.v3.game.cmp.SGTutorial> _handleTutorialHintSignal => _actionSignalScope.HandleTutorialHintSignal;

#endregion

#region Tutorial

/// <summary>
/// Сигнал запуска обучения
/// </summary>
protected Signal<int> _startTutorialSingal => _actionSignalScope.StartTutorialSignal;

/// <summary>
/// Сигнал запуска шага обучения
/// </summary>
protected Signal _startTutorialStepSignal => _actionSignalScope.StartTutorialStepSignal;

/// <summary>
/// Сигнал завершения шага обучения
/// </summary>
protected Signal _endTutorialStepSignal => _actionSignalScope.EndTutorialStepSignal;

/// <summary>
/// Сигнал изменения шага обучения
/// </summary>
protected Signal _changeTutorialStepSignal => _actionSignalScope.ChangeTutorialStepSignal;

/// <summary>
/// Сигнал выделения подсказок обучения
/// </summary>
protected Signal _highlightTutorialHintsSignal => _actionSignalScope.HighlightTutorialHintsSignal;

#endregion

        #endregion

        #endregion

        #region Event Signal

        #region Game

/// <summary>
/// Сигнал инициализации игры
/// </summary>
protected Signal _gameInitializedSignal => _eventSignalScope.GameInitializedSignal;

/// <summary>
/// Сигнал запуска игры
/// </summary>
protected Signal<m3core.v3.api.ITarget, bool> _gameStartedSignal => _eventSignalScope.GameStartedSignal;

/// <summary>
/// Сигнал завершения игры
/// </summary>
protected Signal<m3core.v3.api.ITarget> _gameFinishedSignal => _eventSignalScope.GameFinishedSignal;

/// <summary>
/// Сигнал освобождения игры
/// </summary>
protected Signal _gameReleasedSignal => _eventSignalScope.GameReleasedSignal;

/// <summary>
/// Сигнал изменения режима управления игры
/// </summary>
protected Signal<GameControlType> _gameControlChangedSignal => _eventSignalScope.GameControlChangedSignal;

/// <summary>
/// Сигнал проверки состояния цели игры
/// </summary>
protected Signal<m3core.v3.api.ITarget> _gameTargetStateCheckedSignal => _eventSignalScope.GameTargetStateCheckedSignal;

/// <summary>
/// Сигнал завершения цели игры
/// </summary>
protected Signal<m3core.v3.api.ITarget, m3core.v3.type.LevelState> _gameTargetCompletedSignal => _eventSignalScope.GameTargetCompletedSignal;

/// <summary>
/// Сигнал невыполнения цели игры
/// </summary>
protected Signal<m3core.v3.api.ITarget, m3core.v3.type.LevelState> _gameTargetFailedSignal => _eventSignalScope.GameTargetFailedSignal;

/// <summary>
/// Сигнал продолжения игры
/// </summary>
protected Signal<System.Collections.Generic.List<m3core.v3.api.IPackage>> _gameStillPlayingSignal => _eventSignalScope.GameStillPlayingSignal;

/// <summary>
/// Сигнал успешного завершения игры
/// </summary>
protected Signal<System.Collections.Generic.List<m3core.v3.api.IPackage>> _gameSuccessCompletionSignal => _eventSignalScope.GameSuccessCompletionSignal;

/// <summary>
/// Сигнал неудачного завершения игры
/// </summary>
protected Signal<System.Collections.Generic.List<m3core.v3.api.IPackage>, bool> _gameFailureCompletionSignal => _eventSignalScope.GameFailureCompletionSignal;

#endregion

#region PowerUp

/// <summary>
/// Сигнал успешной активации усиления
/// </summary>
protected Signal<m3core.v3.type.TypePower, bool, bool> _powerUpActivationSuccessSignal => _eventSignalScope.PowerUpActivationSuccessSignal;

/// <summary>
/// Сигнал успешной деактивации усиления
/// </summary>
protected Signal<m3core.v3.type.TypePower> _powerUpDeactivationSuccessSignal => _eventSignalScope.PowerUpDeactivationSuccessSignal;

#endregion

#region Input

#region Selection

/// <summary>
/// Сигнал изменения выбора ввода
/// </summary>
protected Signal _inputSelectionChangedSignal => _eventSignalScope.InputSelectionChangedSignal;

/// <summary>
/// Сигнал успешной валидации выбора ввода
/// </summary>
protected Signal<CoreInputType, bool> _inputSelectionValidationSuccessSignal => _eventSignalScope.InputSelectionValidationSuccessSignal;

/// <summary>
/// Сигнал успешного сброса выбора ввода
/// </summary>
protected Signal _inputSelectionResetSuccessSignal => _eventSignalScope.InputSelectionResetSuccessSignal;

/// <summary>
/// Сигнал ожидания одобрения ввода
/// </summary>
protected Signal<CoreInputType> _inputApprovingAwaitingSignal => _eventSignalScope.InputApprovingAwaitingSignal;

/// <summary>
/// Сигнал успешного одобрения выбора ввода
/// </summary>
protected Signal<System.Int32[], m3core.v3.cmp.PVector2[], CoreInputType, bool> _inputSelectionApprovingSuccessSignal => _eventSignalScope.InputSelectionApprovingSuccessSignal;

#endregion

#region Task

/// <summary>
/// Сигнал начала выполнения задачи
/// </summary>
protected Signal<Controller.Task.Base.TaskBase> _taskStartingSignal => _eventSignalScope.TaskStartingSignal;

/// <summary>
/// Сигнал выполнения задачи
/// </summary>
protected Signal<Controller.Task.Base.TaskBase> _taskRunningSignal => _eventSignalScope.TaskRunningSignal;

/// <summary>
/// Сигнал остановки выполнения задачи
/// </summary>
protected Signal<Controller.Task.Base.TaskBase> _taskStoppingSignal => _eventSignalScope.TaskStoppingSignal;

/// <summary>
/// Сигнал завершения выполнения задачи
/// </summary>
protected Signal<Controller.Task.Base.TaskBase> _taskCompletingSignal => _eventSignalScope.TaskCompletingSignal;

#endregion

#region Animation

/// <summary>
/// Сигнал начала выполнения анимации
/// </summary>
protected Signal<Controller.Visual.Base.AnimationBase> _animationStartingSignal => _eventSignalScope.AnimationStartingSignal;

/// <summary>
/// Сигнал остановки выполнения анимации
/// </summary>
protected Signal<Controller.Visual.Base.AnimationBase> _animationStoppingSignal => _eventSignalScope.AnimationStoppingSignal;

#endregion

#region Core

#region Process

/// <summary>
/// Сигнал успешной обработки заполнения
/// </summary>
protected Signal<Data.Objects.Core.Packet.Impl.CoreFillPacket> _fillProcessSuccessSignal => _eventSignalScope.FillProcessSuccessSignal;

/// <summary>
/// Сигнал успешной обработки перемешивания
/// </summary>
protected Signal<Data.Objects.Core.Packet.Impl.CoreShufflePacket> _shuffleProcessSuccessSignal => _eventSignalScope.ShuffleProcessSuccessSignal;

/// <summary>
/// Сигнал успешной обработки ввода
/// </summary>
protected Signal<Data.Objects.Core.Packet.Impl.CoreInputPacket> _inputProcessSuccessSignal => _eventSignalScope.InputProcessSuccessSignal;

/// <summary>
/// Сигнал успешной обработки возможных шагов
/// </summary>
protected Signal<Data.Objects.Core.Packet.Impl.CorePossibleStepsPacket> _possibleStepsProcessSuccessSignal => _eventSignalScope.PossibleStepsProcessSuccessSignal;

/// <summary>
/// Сигнал успешной обработки совпадений
/// </summary>
protected Signal<Data.Objects.Core.Packet.Impl.CorePackagesPacket> _matchesProcessSuccessSignal => _eventSignalScope.MatchesProcessSuccessSignal;

/// <summary>
/// Сигнал успешной обработки бустеров
/// </summary>
protected Signal<Data.Objects.Core.Packet.Impl.CorePackagesPacket> _boostersProcessSuccessSignal => _eventSignalScope.BoostersProcessSuccessSignal;

/// <summary>
/// Сигнал успешной обработки фейерверков
/// </summary>
protected Signal<Data.Objects.Core.Packet.Impl.CorePackagesPacket> _fireworksProcessSuccessSignal => _eventSignalScope.FireworksProcessSuccessSignal;

#endregion

#region Handle

/// <summary>
/// Сигнал успешной обработки заполнения
/// </summary>
protected Signal _fillHandlingSuccessSignal => _eventSignalScope.FillHandlingSuccessSignal;

/// <summary>
/// Сигнал успешной обработки перемешивания
/// </summary>
protected Signal _shuffleHandlingSuccessSignal => _eventSignalScope.ShuffleHandlingSuccessSignal;

/// <summary>
/// Сигнал начала обработки ввода
/// </summary>
protected Signal<CoreInputType, bool> _inputHandlingStartedSignal => _eventSignalScope.InputHandlingStartedSignal;

/// <summary>
/// Сигнал успешной обработки ввода
/// </summary>
protected Signal<CoreInputType, bool> _inputHandlingSuccessSignal => _eventSignalScope.InputHandlingSuccessSignal;

/// <summary>
/// Сигнал начала обработки пакета
/// </summary>
protected Signal<m3core.v3.api.IPackage> _packageHandlingStartedSignal => _eventSignalScope.PackageHandlingStartedSignal;

/// <summary>
/// Сигнал успешной обработки пакета
/// </summary>
protected Signal<m3core.v3.api.IPackage> _packageHandlingSuccessSignal => _eventSignalScope.PackageHandlingSuccessSignal;

/// <summary>
/// Сигнал успешной обработки пакетов
/// </summary>
protected Signal _packagesHandlingSuccessSignal => _eventSignalScope.PackagesHandlingSuccessSignal;

#endregion

#endregion

#region Player

/// <summary>
/// Сигнал начала обработки подсказки совпадения
/// </summary>
protected Signal<int> _matchHintHandlingStartedSignal => _eventSignalScope.MatchHintHandlingStartedSignal;

#region Moves

/// <summary>
/// Сигнал успешного изменения количества ходов игрока
/// </summary>
protected Signal<int, int, MovesChangeType> _playerMovesCountChangedSignal => _eventSignalScope.PlayerMovesCountChangedSignal;

#endregion

#region Scores

/// <summary>
/// Сигнал успешного изменения количества очков игрока
/// </summary>
protected Signal<int, bool, System.Collections.Generic.List<int>, bool> _playerScoresCountChangedSignal => _eventSignalScope.PlayerScoresCountChangedSignal;

#endregion

#region Target Scores

/// <summary>
/// Сигнал успешного изменения прогресса целевых очков
/// </summary>
protected Signal<int, m3core.v3.cmp.TrSetting> _targetScoresProgressChangedSignal => _eventSignalScope.TargetScoresProgressChangedSignal;

#endregion

#region Target Floors

/// <summary>
/// Сигнал успешного изменения прогресса целевых полов
/// </summary>
protected Signal<m3core.v3.game.api.GSubstrate, m3core.v3.cmp.TrSetting> _targetFloorsProgressChangedSignal => _eventSignalScope.TargetFloorsProgressChangedSignal;

#endregion

#region Target Elements

/// <summary>
/// Сигнал успешного изменения прогресса целевых элементов
/// </summary>
protected Signal<m3core.v3.game.api.GElement, m3core.v3.cmp.TrSetting> _targetElementsProgressChangedSignal => _eventSignalScope.TargetElementsProgressChangedSignal;

#endregion

#region Turn

/// <summary>
/// Сигнал успешного запуска хода игрока
/// </summary>
protected Signal<int, bool> _playerTurnStartedSignal => _eventSignalScope.PlayerTurnStartedSignal;

/// <summary>
/// Сигнал успешного завершения хода игрока
/// </summary>
protected Signal<int, bool> _playerTurnEndedSignal => _eventSignalScope.PlayerTurnEndedSignal;

#endregion

#region Activity

/// <summary>
/// Сигнал возникновения неактивности игрока
/// </summary>
protected Signal<float> _playerInactivityOccurredSignal => _eventSignalScope.PlayerInactivityOccurredSignal;

#endregion

#endregion

#region Tutorial

/// <summary>
/// Сигнал запуска обучения
/// </summary>
protected Signal<int> _tutorialStartedSignal => _eventSignalScope.TutorialStartedSignal;

/// <summary>
/// Сигнал завершения обучения
/// </summary>
protected Signal<int> _tutorialEndedSignal => _eventSignalScope.TutorialEndedSignal;

/// <summary>
/// Сигнал запуска шага обучения
/// </summary>
protected Signal<int, m3core.v3.game.cmp.SGTutorial, bool> _tutorialStepStartedSignal => _eventSignalScope.TutorialStepStartedSignal;

/// <summary>
/// Сигнал завершения шага обучения
/// </summary>
protected Signal<int, m3core.v3.game.cmp.SGTutorial, bool> _tutorialStepEndedSignal => _eventSignalScope.TutorialStepEndedSignal;

/// <summary>
/// Сигнал изменения шага обучения
/// </summary>
protected Signal<int, bool, m3core.v3.game.cmp.SGTutorial> _tutorialStepChangedSignal => _eventSignalScope.TutorialStepChangedSignal;

#endregion

        #endregion

        #endregion

        #endregion

        #region Service

        /// <summary>
        /// Сервис жизненных событий
        /// </summary>
        protected HeartbeatService _heartbeatService => _serviceScope.HeartbeatService;

        #region Actor

        /// <summary>
        /// Сервис фабрики актёров
        /// </summary>
        protected ActorFactoryService _actorFactoryService => _serviceScope.ActorFactoryService;

        /// <summary>
        /// Сервис менеджера актёров
        /// </summary>
        protected ActorManagerService _actorManagerService => _serviceScope.ActorManagerService;

        /// <summary>
        /// Сервис провайдера актёров
        /// </summary>
        protected ActorProviderService _actorProviderService => _serviceScope.ActorProviderService;

        /// <summary>
        /// Сервис контейнера актёров
        /// </summary>
        protected ActorContainerService _actorContainerService => _serviceScope.ActorContainerService;

        #endregion

        #region Task

        /// <summary>
        /// Сервис менеджера задач
        /// </summary>
        protected TaskManagerService _taskManagerService => _serviceScope.TaskManagerService;

        /// <summary>
        /// Сервис провайдера задач
        /// </summary>
        protected TaskProviderService _taskProviderService => _serviceScope.TaskProviderService;

        #endregion

        #region Animation

        /// <summary>
        /// Сервис менеджера анимаций
        /// </summary>
        protected AnimationManagerService _animationManagerService => _serviceScope.AnimationManagerService;

        /// <summary>
        /// Сервис провайдера анимаций
        /// </summary>
        protected AnimationProviderService _animationProviderService => _serviceScope.AnimationProviderService;

        /// <summary>
        /// Сервис создания анимаций
        /// </summary>
        protected AnimationBuilderService _animationBuilderService => _serviceScope.AnimationBuilderService;

        /// <summary>
        /// Сервис провайдера эффектов
        /// </summary>
        protected EffectProviderService _effectProviderService => _serviceScope.EffectProviderService;

        #endregion

        #region Core

        /// <summary>
        /// Сервис менеджера ядра
        /// </summary>
        protected CoreManagerService _coreManagerService => _serviceScope.CoreManagerService;

        /// <summary>
        /// Сервис провайдера ядра
        /// </summary>
        protected CoreProviderService _coreProviderService => _serviceScope.CoreProviderService;

        #endregion

        #region Binding

        /// <summary>
        /// Сервис привязки
        /// </summary>
        protected BindingService _bindingService => _serviceScope.BindingService;

        #endregion

        #region Grid

        /// <summary>
        /// Сервис сетки
        /// </summary>
        protected GridService _gridService => _serviceScope.GridService;

        #endregion

        #region Highlight

        /// <summary>
        /// Сервис подсветки
        /// </summary>
        protected HighlightService _highlightService => _serviceScope.HighlightService;

        #endregion

        #region Input

        /// <summary>
        /// Сервис менеджера ввода
        /// </summary>
        protected InputManagerService _inputManagerService => _serviceScope.InputManagerService;

        /// <summary>
        /// Сервис выбора ввода
        /// </summary>
        protected InputSelectionService _inputSelectionService => _serviceScope.InputSelectionService;

        #endregion

        #region Asset Library

        /// <summary>
        /// Сервис библиотеки ассетов
        /// </summary>
        protected AssetLibraryService _assetLibraryService => _serviceScope.AssetLibraryService;

        /// <summary>
        /// Сервис провайдера спрайтов
        /// </summary>
        protected SpriteProviderService _spriteProviderService => _serviceScope.SpriteProviderService;

        /// <summary>
        /// Сервис провайдера цветов
        /// </summary>
        protected ColorProviderService _colorProviderService => _serviceScope.ColorProviderService;

        /// <summary>
        /// Сервис провайдера мешей
        /// </summary>
        protected MeshProviderService _meshProviderService => _serviceScope.MeshProviderService;

        #endregion

        #region View

        /// <summary>
        /// Сервис провайдера отображения тайлов
        /// </summary>
        protected TileViewProviderService _tileViewProviderService => _serviceScope.TileViewProviderService;

        /// <summary>
        /// Сервис провайдера отображения элементов
        /// </summary>
        protected ElementViewProviderService _elementViewProviderService => _serviceScope.ElementViewProviderService;

        #endregion

        #endregion
    }
}
