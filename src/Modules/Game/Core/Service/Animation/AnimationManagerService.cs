/*
 * Keeps a registry of active animations and advances them once per frame. Animations report
 * starting and stopping through two signals, and the handlers only queue them in pending-add and
 * pending-remove lists. Update first merges those queues into the registered list, then updates
 * each registered animation that is Started or Running. The Stop methods scan the registered list
 * and call Stop(false) on matches; any removal that goes through the stopping signal is only
 * queued, so the registered list changes at the start of the next Update. Initialize sizes the
 * DOTween pools from the grid and subscribes the handlers, and Release unsubscribes them.
 */
using System.Collections.Generic;
using Common.Tools.Collections.List;
using DG.Tweening;
using Modules.Game.Core.Controller.Task.Base.Types;
using Modules.Game.Core.Controller.Visual.Base;
using Modules.Game.Core.Data.Objects.Entity.Api;
using Modules.Game.Core.Data.Objects.Grid.Base;
using Modules.Game.Core.Data.Types.Const.Animation;
using Modules.Game.Core.Service.Base;

namespace Modules.Game.Core.Service.Animation
{
    /// <summary>
    /// Runs as an updatable entity, so Update is expected once per frame; LateUpdate and
    /// FixedUpdate do nothing.
    /// </summary>
    public class AnimationManagerService : ServiceBase, IUpdatableEntity
    {
        public AnimationManagerService(Context.GameContext gameContext) : base(gameContext)
        {
        }

        /// <summary>
        /// Release runs first so that calling Initialize again does not subscribe the handlers a
        /// second time.
        /// </summary>
        public override void Initialize()
        {
            // Общий сброс
            Release();

            // Инициализация твинов
            InitializeTweens();

            // Подписка на необходимые сигналы
            _animationStartingSignal.AddListener(AnimationStarting);
            _animationStoppingSignal.AddListener(AnimationStopping);
        }

        public override void Release()
        {
            // Отписка от сигналов
            _animationStartingSignal.RemoveListener(AnimationStarting);
            _animationStoppingSignal.RemoveListener(AnimationStopping);
        }

        /// <summary>
        /// Hands out ids by incrementing the counter stored in the registry model. For example, if
        /// the last id is 7, it stores and returns 8. Contains compares animations by this id, so
        /// each animation needs its own.
        /// </summary>
        public int GetId()
        {
            int lastAnimationId = _animationRegistryModel.LastAnimationId + 1;
            _animationRegistryModel.LastAnimationId = lastAnimationId;
            return lastAnimationId;
        }

        /// <summary>
        /// A null animation is ignored.
        /// </summary>
        public void Start(AnimationBase animation)
        {
            if (animation == null)
            {
                return;
            }

            animation.Start();
        }

        public void Stop(AnimationBase animation)
        {
            if (animation == null)
            {
                return;
            }
            
            animation.Stop(false);
        }

        /// <summary>
        /// Only the registered list is searched, so animations still waiting in the pending-add
        /// list are not stopped by label.
        /// </summary>
        public void StopByLabel(int label)
        {
            BetterList<AnimationBase> registeredAnimations = _animationRegistryModel.RegisteredAnimations;
            AnimationBase[] buffer = registeredAnimations.buffer;

            // The length is read once before the loop. This holds because stopping an animation
            // only adds entries to the pending lists and does not change the registered list.
            for (int i = 0, length = registeredAnimations.size; i < length; i++)
            {
                AnimationBase registeredAnimation = buffer[i];
                if (registeredAnimation.Label == label)
                {
                    Stop(registeredAnimation);
                }
            }
        }

        public void StopByTargetId(int targetId)
        {
            BetterList<AnimationBase> registeredAnimations = _animationRegistryModel.RegisteredAnimations;
            AnimationBase[] buffer = registeredAnimations.buffer;

            for (int i = 0, length = registeredAnimations.size; i < length; i++)
            {
                AnimationBase registeredAnimation = buffer[i];

                // Animations that do not implement ITargetableAnimation never match a target id.
                if (registeredAnimation is ITargetableAnimation targetableAnimation
                    && targetableAnimation.ContainsTarget(targetId))
                {
                    Stop(registeredAnimation);
                }
            }
        }

        public void StopByLabelAndTargetId(int label, int targetId)
        {
            BetterList<AnimationBase> registeredAnimations = _animationRegistryModel.RegisteredAnimations;
            AnimationBase[] buffer = registeredAnimations.buffer;

            for (int i = 0, length = registeredAnimations.size; i < length; i++)
            {
                AnimationBase registeredAnimation = buffer[i];
                
                if (registeredAnimation.Label == label
                    && registeredAnimation is ITargetableAnimation targetableAnimation
                    && targetableAnimation.ContainsTarget(targetId))
                {
                    Stop(registeredAnimation);
                }
            }
        }

        /// <summary>
        /// Also covers animations queued in the current frame, which the other Stop methods miss,
        /// and then resets the whole registry model.
        /// </summary>
        public void StopAll()
        {
            BetterList<AnimationBase> registeredAnimations = _animationRegistryModel.RegisteredAnimations;
            AnimationBase[] buffer = registeredAnimations.buffer;

            for (int i = 0, length = registeredAnimations.size; i < length; i++)
            {
                Stop(buffer[i]);
            }

            // Animations started but not yet registered are stopped the same way.
            BetterList<AnimationBase> pendingAddAnimations = _animationRegistryModel.PendingAddAnimations;
            for (int i = 0, length = pendingAddAnimations.size; i < length; i++)
            {
                Stop(pendingAddAnimations.buffer[i]);
            }

            // Сброс регистра анимаций
            _animationRegistryModel.Reset();
        }

        /// <summary>
        /// The pending lists are merged before the loop, so an animation started during the
        /// previous frame is updated in this one.
        /// </summary>
        public void Update()
        {
            // Обработка необходимых регистраций / разрегистраций анимаций
            UpdatePendingAnimations();

            BetterList<AnimationBase> registeredAnimations = _animationRegistryModel.RegisteredAnimations;
            AnimationBase[] buffer = registeredAnimations.buffer;

            // Обновление состояний анимаций
            for (int i = 0, length = registeredAnimations.size; i < length; i++)
            {
                AnimationBase registeredAnimation = buffer[i];
                TaskState animationState = registeredAnimation.State;

                // States other than Started and Running are skipped, but those animations stay
                // registered until their removal is applied.
                if (animationState == TaskState.Started
                    || animationState == TaskState.Running)
                {
                    registeredAnimation.Update();
                }
            }
        }

        public void LateUpdate()
        {
        }

        public void FixedUpdate()
        {
        }

        #region Work methods

        /// <summary>
        /// Must run after the field model has a grid, because pool sizes scale with its cell count.
        /// </summary>
        private void InitializeTweens()
        {
            GridBase grid = _fieldModel.Grid;
            int cellCount = grid.TotalCount;

            // Расчет необходимого количества твинов для каждого поля
            int tweensCapacity = AnimationConfigs.TweensReserveCountPerCell * cellCount;
            // For example, 64 cells with a reserve of 4 tweens per cell reserve 256 tweens;
            // sequences are sized the same way.
            int sequencesCapacity = AnimationConfigs.SequenceReserveCountPerCell * cellCount;

            // Инициализация твинов
            DOTween.Init(recycleAllByDefault: false, useSafeMode: false, logBehaviour: LogBehaviour.Default);
            // DOTween is initialised with recycling and safe mode off before capacity is set, and
            // this happens again on every Initialize.
            DOTween.SetTweensCapacity(tweensCapacity, sequencesCapacity);
        }

        #region Signals

        private void AnimationStarting(AnimationBase animation)
        {
            Register(animation);
        }

        private void AnimationStopping(AnimationBase animation)
        {
            Unregister(animation);
        }

        #endregion

        #region Registration

        /// <summary>
        /// Объявить данные объекты-анимации необходимыми для обновления
        /// </summary>
        /// <param name="animation">Анимация</param>
        private void Register(AnimationBase animation)
        {
            BetterList<AnimationBase> registeredAnimations = _animationRegistryModel.RegisteredAnimations;
            BetterList<AnimationBase> pendingAddAnimations = _animationRegistryModel.PendingAddAnimations;
            BetterList<AnimationBase> pendingRemoveAnimations = _animationRegistryModel.PendingRemoveAnimations;

            // Проверка на факт уже существующей регистрации
            if (Contains(registeredAnimations, animation) && !Contains(pendingRemoveAnimations, animation))
            {
                // Регистрация уже существует
                return;
            }

            // The add is skipped only when the animation is registered and not pending removal.
            // The pending-add list itself is not checked, and an animation pending removal is
            // queued to be added again.
            pendingAddAnimations.Add(animation);
        }

        /// <summary>
        /// Объявить данные объекты-анимации не необходимыми для обновления
        /// </summary>
        /// <param name="animation">Анимация</param>
        private void Unregister(AnimationBase animation)
        {
            BetterList<AnimationBase> registeredAnimations = _animationRegistryModel.RegisteredAnimations;
            BetterList<AnimationBase> pendingDeregisterAnimations = _animationRegistryModel.PendingRemoveAnimations;

            // Проверка на факт уже существующей отмены регистрации
            if (Contains(registeredAnimations, animation) && Contains(pendingDeregisterAnimations, animation))
            {
                // Регистрация уже отменена
                return;
            }

            // An animation that is not registered yet, for example one still pending add, is
            // queued for removal here. UpdatePendingAnimations adds before it removes, so an
            // animation started and stopped within one frame ends up unregistered.
            pendingDeregisterAnimations.Add(animation);
        }

        #endregion

        /// <summary>
        /// Обновить анимации в ожидании
        /// </summary>
        private void UpdatePendingAnimations()
        {
            BetterList<AnimationBase> registeredAnimations = _animationRegistryModel.RegisteredAnimations;

            // Добавление анимаций на обновление
            BetterList<AnimationBase> pendingRegisterAnimations =
                _animationRegistryModel.PendingAddAnimations;

            // Adds are applied before removals. Reversing this order would let an animation
            // started and stopped in the same frame stay registered.
            AnimationBase[] buffer = pendingRegisterAnimations.buffer;

            for (int i = 0, length = pendingRegisterAnimations.size; i < length; i++)
            {
                registeredAnimations.Add(buffer[i]);
            }

            // Исключение анимаций из обновления
            BetterList<AnimationBase> pendingDeregisterAnimations =
                _animationRegistryModel.PendingRemoveAnimations;

            AnimationBase[] pendingDeregisterAnimationsBuffer = pendingDeregisterAnimations.buffer;

            for (int i = 0, length = pendingDeregisterAnimations.size; i < length; i++)
            {
                registeredAnimations.Remove(pendingDeregisterAnimationsBuffer[i]);
            }

            // Очистка списков
            pendingRegisterAnimations.Clear();
            // Both queues are cleared only after they have been applied, so each queued request
            // takes effect exactly once.
            pendingDeregisterAnimations.Clear();
        }

        /// <summary>
        /// Matches by Id rather than by reference, with a linear scan that stops at the first hit
        /// and returns false for an empty list.
        /// </summary>
        private bool Contains(BetterList<AnimationBase> animations, AnimationBase animation)
        {
            bool result = false;

            AnimationBase[] buffer = animations.buffer;
            for (int i = 0, length = animations.size; i < length; i++)
            {
                AnimationBase animationBase = buffer[i];
                if (animationBase.Id == animation.Id)
                {
                    result = true;
                    break;
                }
            }

            return result;
        }

        #endregion
    }
}
