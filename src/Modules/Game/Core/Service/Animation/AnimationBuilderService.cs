/*
 * Builds, for each kind of change a game package reports, an animation timeline that shows a
 * visual effect, changes the tile or element views, and runs the caller's callback at set times
 * along it. Every public method follows the same path: read what it needs from the package or
 * action unit, look up or create the matching view, get an effect placed at the board position
 * from the effect provider, and append it to a new timeline from the animation provider. It then
 * inserts callbacks at time 0 or at times taken from AnimationConfigs. The methods never start the
 * timeline themselves; they return it to the caller. The class declares no fields of its own, so
 * nothing is carried from one call to the next.
 */
using System;
using System.Collections.Generic;
using Modules.Game.Core.Controller.Visual;
using Modules.Game.Core.Controller.Visual.Base;
using Modules.Game.Core.Controller.Visual.Base.Timeline;
using Modules.Game.Core.Controller.Visual.Base.Types;
using Modules.Game.Core.Controller.Visual.Impl;
using Modules.Game.Core.Controller.Visual.Impl.Effects.Boosters.Appearance;
using Modules.Game.Core.Controller.Visual.Impl.Effects.Hindrances;
using Modules.Game.Core.Controller.Visual.Impl.Effects.Jars;
using Modules.Game.Core.Controller.Visual.Impl.Effects.Scores;
using Modules.Game.Core.Context;
using Modules.Game.Core.Data.Types.Const.Layer;
using Modules.Game.Core.Data.Types.Const.Animation;
using Modules.Game.Core.Data.Types.Enum.Package;
using Modules.Game.Core.Service.Base;
using Modules.Game.Core.View.Actor.Views;
using m3core.v3.cmp;
using m3core.v3.game.api;
using m3core.v3.type;
using UnityEngine;

namespace Modules.Game.Core.Service.Animation
{
    /// <summary>
    /// Сервис анимаций игры.
    /// </summary>
    public class AnimationBuilderService : ServiceBase
    {
        #region Конструктор

        /// <summary>
        /// Конструктор класса.
        /// </summary>
        /// <param name="gameContext">Контекст игры.</param>
        public AnimationBuilderService(GameContext gameContext) : base(gameContext) { }
        
        #endregion
        
        
        #region Наследуемые публичные методы
        
        #region ScoresManager
        
        /// <summary>
        /// Анимировать начисление очков. Базовый вариант (не учитываются множители и бонусы).
        /// </summary>
        /// <param name="package">Пакет игры с шарами и их новыми данными.</param>
        /// <param name="packageScoresType">Тип начисления очков (разные типы начислений события очков и точка начала эффекта очков могут различаться).</param>
        /// <param name="actionCallback">Коллбэк, вызываемый при событии анимации.</param>
        /// <returns></returns>
        public AnimationTimeline AnimateScoresAction(Package package,
            PackageScoresHandlingType packageScoresType, Action<int> actionCallback = null)
        {
            // The score total and match color are copied into locals here. The callback below
            // captures the int, so it reports the value read while the timeline was being built,
            // not a value read when the callback fires.
            int packageScores = package.totalScore;
            int packageColor = package.colorMatch;
            // If the scores type matches neither case below, the position stays Vector3.zero and
            // is passed to the effect unchanged.
            Vector3 position = Vector3.zero;
            List<ActionUnit> packageUnits = package.packageUnits;

            // Определяем, где должен начаться эффект (от какого боевого юнита) в зависимости
            // от типа начисления очков.
            switch (packageScoresType)
            {
                // MatchCenter passes the whole unit list to the grid service, which returns a
                // single position for the group on the scores effect sorting layer.
                case PackageScoresHandlingType.MatchCenter:
                    position = _gridService.GetPosition(packageUnits, SortingLayers.ScoresEffect);
                    break;
                case PackageScoresHandlingType.CursorCenter:
                    // CursorCenter uses only the first unit's board position. With an empty unit
                    // list, the List indexer throws ArgumentOutOfRangeException here.
                    position = _gridService.GetPosition(packageUnits[0].getPosition, SortingLayers.ScoresEffect);
                    break;
            }

            ScoresEffect scoresEffect = _effectProviderService.GetScoresEffect(packageScores, packageColor,
                position, true);
            // A new timeline is requested on every call. The score effect is the only item
            // appended to it.
            AnimationTimeline timeline = _animationProviderService.GetTimeline();
            timeline.Append(scoresEffect);
            
            // Задание коллбеков.
            timeline.InsertCallback(0f, animation =>
            {
                // The null-conditional call lets a caller leave out the callback, and the effect
                // still plays.
                actionCallback?.Invoke(packageScores);
            });
            
            return timeline;
        }
        
        /// <summary>
        /// Анимировать начисление очков. Базовый вариант (не учитываются множители и бонусы).
        /// </summary>
        /// <param name="packageUnit">Боевой юнит пакета.</param>
        /// <param name="actionCallback">Коллбэк, вызываемый при событии анимации.</param>
        /// <returns></returns>
        public AnimationTimeline AnimateScoresAction(ActionUnit packageUnit, Action<int> actionCallback = null)
        {
            // This overload reads score, color and position from a single unit instead of the
            // whole package.
            int packageUnitScores = packageUnit.score;
            int packageUnitColor = packageUnit.color;
            PVector2 packageUnitPosition = packageUnit.getPosition;

            // No grid service conversion happens here, unlike the package overload. The unit's
            // board position goes straight to the effect provider.
            ScoresEffect scoresEffect = _effectProviderService.GetScoresEffect(packageUnitScores,
                packageUnitColor, packageUnitPosition, true);
            AnimationTimeline timeline = _animationProviderService.GetTimeline();
            timeline.Append(scoresEffect);
            
            // Задание коллбеков.
            timeline.InsertCallback(0f, animation =>
            {
                // The caller gets this one unit's score, captured when the timeline was built.
                actionCallback?.Invoke(packageUnitScores);
            });
            
            return timeline;
        }
        
        #endregion
        
        #region SubstrateManager

        /// <summary>
        /// Анимировать создание, обновление или удаление подложки.
        /// </summary>
        /// <param name="packageUnit">Боевой юнит пакета.</param>
        /// <param name="actionCallback">Коллбэк, вызываемый при событии анимации.</param>
        /// <returns></returns>
        public AnimationTimeline AnimateSubstrateAction(ActionUnit packageUnit, Action<ActionUnitSub> actionCallback = null)
        {
            // The data path runs from the unit to its substrate action to the substrate itself.
            // Its board position selects the tile in the cached tile set.
            ActionUnitSub packageUnitSubstrate = packageUnit.actionSubstrate;
            GSubstrate substrate = packageUnitSubstrate.substrate;
            PVector2 substratePosition = substrate.position;
            GTile tile = _coreProviderService.GetTile(_gameCacheModel.Tiles, substratePosition);
            // The tile view is looked up once, while the timeline is being built. Both view
            // callbacks below later act on that same view object.
            TileView tileView = _tileViewProviderService.GetView(tile);

            // The crash effect is created from the substrate's layer number. It is appended for
            // every modification type, the default branch included.
            BaseCrashEffect baseCrashEffect = _effectProviderService.GetBaseCrashEffect(substrate.numberLayer,
                substratePosition, true);

            AnimationTimeline timeline = _animationProviderService.GetTimeline();
            timeline.Append(baseCrashEffect);

            // Не совсем корректно работать с синглтоном вьюхи, а не пакетом игры, но т.к. это
            // анимация и она с задержками, такое поведение допускается. Коллбек анимации
            // вызывается в момент, когда селдующий пакет может перезаписать данные в синглтоне
            // вьюхи. В итоге на экране отобразится другое содержимое. 
            // Для безопасности лучше в коллбэки для получения информации из пакета игры
            // передавать не синглтоны вьюх, а пакеты игры. Но это значительно усложнит
            // взаимодействие с сервисом обработки пакетов игры. Поэтому вдорешку спорно.
            TypeModified typeModified = packageUnitSubstrate.typeModified;
            // Only UPDATE and DELETE change the tile view. Any other value just forwards the
            // substrate action to the caller and leaves the tile view as it is.
            switch (typeModified)
            {
                case TypeModified.UPDATE:
                    // UPDATE redraws the tile's substrate from the substrate object captured
                    // above. Both callbacks sit at time 0, and this view change is inserted before
                    // the caller's callback.
                    timeline.InsertCallback(0f, animation =>
                    {
                        _tileViewProviderService.SetViewBase(tileView, substrate);
                    });
                    
                    timeline.InsertCallback(0f, animation =>
                    {
                        actionCallback?.Invoke(packageUnitSubstrate);
                    });
                    break;
                case TypeModified.DELETE:
                    // DELETE removes the substrate from the tile view at time 0, together with the
                    // caller's callback.
                    timeline.InsertCallback(0f, animation =>
                    {
                        _tileViewProviderService.RemoveViewBase(tileView);
                    });
                    
                    timeline.InsertCallback(0f, animation =>
                    {
                        actionCallback?.Invoke(packageUnitSubstrate);
                    });
                    break;
                default:
                    timeline.InsertCallback(0f, animation =>
                    {
                        actionCallback?.Invoke(packageUnitSubstrate);
                    });
                    break;
            }
            
            return timeline;
        }

        #endregion
        
        #region ElementManager

        #region Типы элементов
        
        /// <summary>
        /// Анимировать создание элемента.
        /// </summary>
        /// <param name="packageUnit">Боевой юнит пакета.</param>
        /// <param name="actionCallback">Коллбэк, вызываемый при событии анимации.</param>
        /// <returns></returns>
        public AnimationTimeline AnimateElementCreateAction(ActionUnit packageUnit, Action<ActionUnit> actionCallback = null)
        {
            // Color and position are read up front because the booster flash effects below need
            // them.
            GElement element = packageUnit.element;
            int elementColor = element.color;
            PVector2 elementPosition = element.position;

            // The view is created at once and hidden. In the booster branches it is shown only at
            // the flash's configured start time, not while the timeline is being built.
            ElementView elementView = _elementViewProviderService.CreateView(element, true, true);
            elementView.SetActive(false);

            AnimationTimeline timeline = _animationProviderService.GetTimeline();
            
            switch (element.power)
            {
                // The vertical line, horizontal line and 3x3 bomb boosters share one flash effect,
                // which also takes the element color. The cluster and super boosters' flashes take
                // only a position.
                case TypePower.BOOSTER_LINE_VER:
                case TypePower.BOOSTER_LINE_HOR:
                case TypePower.BOOSTER_BOMB_3x3:
                    HVBBoosterAppFlashEffect hvbBoosterAppFlashEffect = _effectProviderService
                        .GetHVBBoosterAppFlashEffect(elementColor, elementPosition, true);
                    // The flash is tied to the newly created view with the XY follow type before
                    // it goes onto the timeline.
                    hvbBoosterAppFlashEffect.SetFollowTarget(elementView, FollowType.XY);
                    timeline.Append(hvbBoosterAppFlashEffect);
                    
                    // Showing the view and notifying the caller use two separate configured times.
                    // Anything waiting on the callback therefore runs only once the end time is
                    // reached.
                    timeline.InsertCallback(AnimationConfigs.HVBBoosterAppActionStartTime, animation =>
                    {
                        elementView.SetActive(true);
                    });
                    
                    timeline.InsertCallback(AnimationConfigs.HVBBoosterAppActionEndTime, animation =>
                    {
                        actionCallback?.Invoke(packageUnit);
                    });
                    break;
                // Same pattern as the line and bomb boosters, with the cluster flash and its own
                // start and end times.
                case TypePower.BOOSTER_CLUSTER_BOMB:
                    CBoosterAppFlashEffect cBoosterAppFlashEffect = _effectProviderService
                        .GetCBoosterAppFlashEffect(elementPosition, true);
                    cBoosterAppFlashEffect.SetFollowTarget(elementView, FollowType.XY);
                    timeline.Append(cBoosterAppFlashEffect);
                    
                    timeline.InsertCallback(AnimationConfigs.CBoosterAppActionStartTime, animation =>
                    {
                        elementView.SetActive(true);
                    });
                    
                    timeline.InsertCallback(AnimationConfigs.CBoosterAppActionEndTime, animation =>
                    {
                        actionCallback?.Invoke(packageUnit);
                    });
                    break;
                // Same pattern again, with the super booster flash and its own start and end
                // times.
                case TypePower.BOOSTER_SUPER:
                    SBoosterAppFlashEffect sBoosterAppFlashEffect = _effectProviderService
                        .GetSBoosterAppFlashEffect(elementPosition, true);
                    sBoosterAppFlashEffect.SetFollowTarget(elementView, FollowType.XY);
                    timeline.Append(sBoosterAppFlashEffect);
                    
                    timeline.InsertCallback(AnimationConfigs.SBoosterAppActionStartTime, animation =>
                    {
                        elementView.SetActive(true);
                    });
                    
                    timeline.InsertCallback(AnimationConfigs.SBoosterAppActionEndTime, animation =>
                    {
                        actionCallback?.Invoke(packageUnit);
                    });
                    break;
                default:
                    // Non-booster elements get no effect, so the timeline holds only the time 0
                    // callback. The view made above is turned on at that same moment.
                    timeline.InsertCallback(0f, animation =>
                    {
                        // Activation runs before the callback inside one closure, so the caller
                        // always finds the view already active.
                        elementView.SetActive(true);
                        actionCallback?.Invoke(packageUnit);
                    });
                    break;
            }
            
            return timeline;
        }
        
        /// <summary>
        /// Анимировать обновление информации об элементе.
        /// </summary>
        /// <param name="packageUnit">Боевой юнит пакета.</param>
        /// <param name="actionCallback">Коллбэк, вызываемый при событии анимации.</param>
        /// <returns></returns>
        public AnimationTimeline AnimateElementUpdateAction(ActionUnit packageUnit, Action<ActionUnit> actionCallback = null)
        {
            // The existing view is looked up with the previous state, while the current state
            // gives the position and what to show next.
            GElement elementLastState = packageUnit.lastState;
            GElement elementCurrentState = packageUnit.element;
            PVector2 elementPosition = elementCurrentState.position;
            ElementView elementView = _elementViewProviderService.GetView(elementLastState);
            
            AnimationTimeline timeline = _animationProviderService.GetTimeline();
            
            switch (elementCurrentState.type)
            {
                // For PLAGUE, the old view is removed at time 0, and a view for the current state
                // is created only at PlagueSpawnActionTime. Until then, only the spawn effect is
                // on the cell.
                case TypeElement.PLAGUE:
                    PlagueSpawnEffect plagueSpawnEffect = _effectProviderService
                        .GetPlagueSpawnEffect(elementPosition, true);
                    timeline.Append(plagueSpawnEffect);
                    
                    timeline.InsertCallback(0f, animation =>
                    {
                        _elementViewProviderService.RemoveView(elementView);
                    });
                    
                    // The view returned by CreateView is not kept. Nothing else on this timeline
                    // touches it.
                    timeline.InsertCallback(AnimationConfigs.PlagueSpawnActionTime, animation =>
                    {
                        _elementViewProviderService.CreateView(elementCurrentState, true, true);
                    });
                    
                    // The caller's callback also sits at time 0, so it runs before the new plague
                    // view exists.
                    timeline.InsertCallback(0f, animation =>
                    {
                        actionCallback?.Invoke(packageUnit);
                    });
                    break;
                default:
                    // Other element types get no effect and no view change here. Only the callback
                    // is scheduled.
                    timeline.InsertCallback(0f, animation =>
                    {
                        actionCallback?.Invoke(packageUnit);
                    });
                    break;
            }
            
            return timeline;
        }

        
        /// <summary>
        /// Анимировать обновление типа способности элемента.
        /// </summary>
        /// <param name="packageUnit">Боевой юнит пакета.</param>
        /// <param name="actionCallback">Коллбэк, вызываемый при событии анимации.</param>
        /// <returns></returns>
        public AnimationTimeline AnimateElementUpdatePowerAction(ActionUnit packageUnit, Action<ActionUnit> actionCallback = null)
        {
            GElement elementCurrentState = packageUnit.element;
            int elementColor = elementCurrentState.color;
            PVector2 elementPosition = elementCurrentState.position;
            // The view is found with the current state, unlike AnimateElementUpdateAction, which
            // uses the last state. It is kept and updated in place instead of being recreated.
            ElementView elementView = _elementViewProviderService.GetView(elementCurrentState);
            
            AnimationTimeline timeline = _animationProviderService.GetTimeline();
            
            switch (elementCurrentState.power)
            {
                case TypePower.BOOSTER_LINE_VER:
                case TypePower.BOOSTER_LINE_HOR:
                case TypePower.BOOSTER_BOMB_3x3:
                    HVBBoosterAppFlashEffect hvbBoosterAppFlashEffect = _effectProviderService
                        .GetHVBBoosterAppFlashEffect(elementColor, elementPosition, true);
                    hvbBoosterAppFlashEffect.SetFollowTarget(elementView, FollowType.XY);
                    timeline.Append(hvbBoosterAppFlashEffect);
                    
                    // The view is redrawn from the new state at the flash's start time, mirroring
                    // the activation in AnimateElementCreateAction. The caller is notified only at
                    // the end time.
                    timeline.InsertCallback(AnimationConfigs.HVBBoosterAppActionStartTime, animation =>
                    {
                        _elementViewProviderService.UpdateView(elementView, elementCurrentState, false);
                    });
                    
                    timeline.InsertCallback(AnimationConfigs.HVBBoosterAppActionEndTime, animation =>
                    {
                        actionCallback?.Invoke(packageUnit);
                    });
                    break;
                case TypePower.BOOSTER_CLUSTER_BOMB:
                    CBoosterAppFlashEffect cBoosterAppFlashEffect = _effectProviderService
                        .GetCBoosterAppFlashEffect(elementPosition, true);
                    cBoosterAppFlashEffect.SetFollowTarget(elementView, FollowType.XY);
                    timeline.Append(cBoosterAppFlashEffect);
                    
                    // Cluster booster: same order as above, with its own flash and timing
                    // constants.
                    timeline.InsertCallback(AnimationConfigs.CBoosterAppActionStartTime, animation =>
                    {
                        _elementViewProviderService.UpdateView(elementView, elementCurrentState, false);
                    });
                    
                    timeline.InsertCallback(AnimationConfigs.CBoosterAppActionEndTime, animation =>
                    {
                        actionCallback?.Invoke(packageUnit);
                    });
                    break;
                case TypePower.BOOSTER_SUPER:
                    SBoosterAppFlashEffect sBoosterAppFlashEffect = _effectProviderService
                        .GetSBoosterAppFlashEffect(elementPosition, true);
                    sBoosterAppFlashEffect.SetFollowTarget(elementView, FollowType.XY);
                    timeline.Append(sBoosterAppFlashEffect);

                    // Super booster: same order, with its own flash and timing constants.
                    timeline.InsertCallback(AnimationConfigs.SBoosterAppActionStartTime, animation =>
                    {
                        _elementViewProviderService.UpdateView(elementView, elementCurrentState, false);
                    });
                    
                    timeline.InsertCallback(AnimationConfigs.SBoosterAppActionEndTime, animation =>
                    {
                        actionCallback?.Invoke(packageUnit);
                    });
                    break;
                default:
                    // Powers with no flash get no view update in this method, only a callback at
                    // time 0.
                    timeline.InsertCallback(0f, animation =>
                    {
                        actionCallback?.Invoke(packageUnit);
                    });
                    break;
            }
            
            return timeline;
        }
        
        /// <summary>
        /// Анимировать обновление слоя свойства элемента.
        /// </summary>
        /// <param name="packageUnit">Боевой юнит пакета.</param>
        /// <param name="actionCallback">Коллбэк, вызываемый при событии анимации.</param>
        /// <returns></returns>
        public AnimationTimeline AnimateElementUpdatePropertyLayerAction(ActionUnit packageUnit,
            Action<ActionUnit> actionCallback = null)
        {
            GElement elementCurrentState = packageUnit.element;
            PVector2 elementPosition = elementCurrentState.position;
            // The current property and its layer number are read before the switch, for every
            // element type, even though only the FREEZE branch uses the layer number.
            GEProperty elementCurrentProperty = elementCurrentState.currentProperty;
            int elementCurrentPropertyNumberLayer = elementCurrentProperty.numberLayer;
            ElementView elementView = _elementViewProviderService.GetView(elementCurrentState);
            
            AnimationTimeline timeline = _animationProviderService.GetTimeline();
            
            switch (elementCurrentState.type)
            {
                // LOCKED plays the lock crash effect and redraws the lock on the view from the
                // current color, power and property at time 0.
                case TypeElement.LOCKED:
                    LockCrashEffect lockCrashEffect = _effectProviderService
                        .GetLockCrashEffect(elementPosition, true);
                    timeline.Append(lockCrashEffect);
                    
                    timeline.InsertCallback(0f, animation =>
                    {
                        _elementViewProviderService.SetViewHindranceLock(elementView, elementCurrentState.color,
                            elementCurrentState.power, elementCurrentState.currentProperty);
                    });
                    
                    timeline.InsertCallback(0f, animation =>
                    {
                        actionCallback?.Invoke(packageUnit);
                    });
                    break;
                // FREEZE passes the current property's layer number to the freeze crash effect,
                // then redraws the freeze on the view at time 0.
                case TypeElement.FREEZE:
                    FreezeCrashEffect freezeCrashEffect = _effectProviderService
                        .GetFreezeCrashEffect(elementCurrentPropertyNumberLayer, elementPosition, true);
                    timeline.Append(freezeCrashEffect);
                    
                    timeline.InsertCallback(0f, animation =>
                    {
                        _elementViewProviderService.SetViewHindranceFreeze(elementView, elementCurrentState.color,
                            elementCurrentState.power, elementCurrentState.currentProperty);
                    });
                    
                    timeline.InsertCallback(0f, animation =>
                    {
                        actionCallback?.Invoke(packageUnit);
                    });
                    break;
                default:
                    // Other types only forward the unit, with no effect or view change.
                    timeline.InsertCallback(0f, animation =>
                    {
                        actionCallback?.Invoke(packageUnit);
                    });
                    break;
            }
            
            return timeline;
        }
        
        /// <summary>
        /// Анимировать обновление свойства элемента.
        /// </summary>
        /// <param name="packageUnit">Боевой юнит пакета.</param>
        /// <param name="actionCallback">Коллбэк, вызываемый при событии анимации.</param>
        /// <returns></returns>
        public AnimationTimeline AnimateElementUpdatePropertyAction(ActionUnit packageUnit, Action<ActionUnit> actionCallback = null)
        {
            // Removing a property is judged by the last state: the element's former type decides
            // which hindrance is taken off the view found through that state.
            GElement elementLastState = packageUnit.lastState;
            PVector2 elementPosition = elementLastState.position;
            ElementView elementView = _elementViewProviderService.GetView(elementLastState);
            
            AnimationTimeline timeline = _animationProviderService.GetTimeline();
            
            switch (elementLastState.type)
            {
                case TypeElement.LOCKED:
                    LockCrashEffect lockCrashEffect = _effectProviderService
                        .GetLockCrashEffect(elementPosition, true);
                    timeline.Append(lockCrashEffect);
                    
                    timeline.InsertCallback(0f, animation =>
                    {
                        // The lock is removed from the existing view, not by recreating the view.
                        _elementViewProviderService.RemoveViewHindranceLock(elementView);
                    });
                    
                    timeline.InsertCallback(0f, animation =>
                    {
                        actionCallback?.Invoke(packageUnit);
                    });
                    break;
                case TypeElement.FREEZE:
                    FreezeCrashEffect freezeCrashEffect = _effectProviderService
                        .GetFreezeCrashEffect(0, elementPosition, true);
                    timeline.Append(freezeCrashEffect);
                    
                    timeline.InsertCallback(0f, animation =>
                    {
                        _elementViewProviderService.RemoveViewHindranceFreeze(elementView);
                    });
                    
                    timeline.InsertCallback(0f, animation =>
                    {
                        actionCallback?.Invoke(packageUnit);
                    });
                    break;
                default:
                    // Other former types only forward the unit to the caller.
                    timeline.InsertCallback(0f, animation =>
                    {
                        actionCallback?.Invoke(packageUnit);
                    });
                    break;
            }
            
            return timeline;
        }
        
        /// <summary>
        /// Анимировать удаление элемента.
        /// </summary>
        /// <param name="packageUnit">Боевой юнит пакета.</param>
        /// <param name="actionCallback">Коллбэк, вызываемый при событии анимации.</param>
        /// <returns></returns>
        public AnimationTimeline AnimateElementDeleteAction(ActionUnit packageUnit, Action<ActionUnit> actionCallback = null)
        {
            // Deletion works only from the last state: its type, color and position choose the
            // effect, and it is also used to find the view.
            GElement elementLastState = packageUnit.lastState;
            TypeElement elementType = elementLastState.type;
            PVector2 elementPosition = elementLastState.position;
            ElementView elementView = _elementViewProviderService.GetView(elementLastState);
            
            AnimationTimeline timeline = _animationProviderService.GetTimeline();
            
            switch (elementType)
            {
                // Анимации удаления большей части блокирующих элементов на данный момент нет.
                case TypeElement.JEWEL:
                    // JEWEL elements get the jar crash effect, colored with the element's last
                    // color.
                    JarCrashEffect jarCrashEffect = _effectProviderService
                        .GetJarCrashEffect(elementLastState.color, elementPosition, true);
                    timeline.Append(jarCrashEffect);
                    
                    // In each effect branch, the view is removed at time 0 while the callback
                    // waits for that effect's configured action time. The effect is left as the
                    // only visual on the cell until the caller is notified.
                    timeline.InsertCallback(0f, animation =>
                    {
                        _elementViewProviderService.RemoveView(elementView);
                    });
                    
                    timeline.InsertCallback(AnimationConfigs.JarCrashActionTime, animation =>
                    {
                        actionCallback?.Invoke(packageUnit);
                    });
                    break;
                // STONE follows the same remove-then-notify order, with its own effect and action
                // time.
                case TypeElement.STONE:
                    StoneCrashEffect stoneCrashEffect = _effectProviderService
                        .GetStoneCrashEffect(elementPosition, true);
                    timeline.Append(stoneCrashEffect);
                    
                    timeline.InsertCallback(0f, animation =>
                    {
                        _elementViewProviderService.RemoveView(elementView);
                    });
                    
                    timeline.InsertCallback(AnimationConfigs.StoneCrashActionTime, animation =>
                    {
                        actionCallback?.Invoke(packageUnit);
                    });
                    break;
                // STOPPER follows the same order, with its own effect and action time.
                case TypeElement.STOPPER:
                    StopperCrashEffect stopperCrashEffect = _effectProviderService
                        .GetStopperCrashEffect(elementPosition, true);
                    timeline.Append(stopperCrashEffect);
                    
                    timeline.InsertCallback(0f, animation =>
                    {
                        _elementViewProviderService.RemoveView(elementView);
                    });
                    
                    timeline.InsertCallback(AnimationConfigs.StopperCrashActionTime, animation =>
                    {
                        actionCallback?.Invoke(packageUnit);
                    });
                    break;
                // PLAGUE follows the same order, with its own effect and action time.
                case TypeElement.PLAGUE:
                    PlagueCrashEffect plagueCrashEffect = _effectProviderService
                        .GetPlagueCrashEffect(elementPosition, true);
                    timeline.Append(plagueCrashEffect);
                    
                    timeline.InsertCallback(0f, animation =>
                    {
                        _elementViewProviderService.RemoveView(elementView);
                    });
                    
                    timeline.InsertCallback(AnimationConfigs.PlagueCrashActionTime, animation =>
                    {
                        actionCallback?.Invoke(packageUnit);
                    });
                    break;
                default:
                    // Types without a crash effect keep their view in this method. Only the
                    // callback is scheduled, at time 0.
                    timeline.InsertCallback(0f, animation =>
                    {
                        actionCallback?.Invoke(packageUnit);
                    });
                    break;
            }
            
            // The caller receives the timeline already filled with its effect and callbacks.
            return timeline;
        }

        #endregion
        
        #endregion

        #endregion
    }
}
