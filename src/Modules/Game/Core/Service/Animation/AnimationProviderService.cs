using DG.Tweening;
using Modules.Game.Core.Controller.Visual.Base;
using Modules.Game.Core.Controller.Visual.Base.Timeline;
using Modules.Game.Core.Controller.Visual.Impl.Animations.Bounce;
using Modules.Game.Core.Controller.Visual.Impl.Animations.Fade;
using Modules.Game.Core.Controller.Visual.Impl.Animations.Hint;
using Modules.Game.Core.Controller.Visual.Impl.Animations.Move;
using Modules.Game.Core.Controller.Visual.Impl.Animations.Scale;
using Modules.Game.Core.Controller.Visual.Impl.Animations.Swap.Correct;
using Modules.Game.Core.Controller.Visual.Impl.Animations.Swap.Types;
using Modules.Game.Core.Data.Types.Const.Animation;
using Modules.Game.Core.Service.Base;
using Modules.Game.Core.View.Actor.Base;
using Modules.Game.Core.View.Actor.Base.Sprites;
using Modules.Game.Core.View.Actor.Effects.Tutorial;
using UnityEngine;

namespace Modules.Game.Core.Service.Animation
{
    /// <summary>
    /// Builds ready-made animations with preset timings; every animation it returns has a fresh id
    /// from the manager but has not been started.
    /// </summary>
    public class AnimationProviderService : ServiceBase
    {
        public AnimationProviderService(Context.GameContext gameContext) : base(gameContext)
        {
        }

        /// <summary>
        /// A timeline takes its id from the same counter as the single animations, so ids are
        /// unique across both.
        /// </summary>
        public AnimationTimeline GetTimeline()
        {
            AnimationTimeline timeline = new AnimationTimeline(_gameContext);
            timeline.SetId(_animationManagerService.GetId());
            return timeline;
        }

        #region Base

        /// <summary>
        /// Получить стандартную анимацию перемещения по заданному времени
        /// </summary>
        /// <param name="actor">Актор</param>
        /// <param name="movePosition">Позиция</param>
        /// <param name="duration">Продолжительность анимации перемещения</param>
        /// <param name="ease">Ease</param>
        /// <returns>Анимация перемещения</returns>
        public MoveAnimation GetMoveAnimation(GameActor actor, Vector3 movePosition,
            float duration, Ease ease)
        {
            MoveAnimation animation = new MoveAnimation(_gameContext);
            animation.SetId(_animationManagerService.GetId());
            animation.SetDuration(duration);
            // Null and false are passed for the last two Setup arguments; callers needing other
            // values must build a MoveAnimation themselves.
            animation.Setup(actor, movePosition, duration, ease, null, false);
            return animation;
        }

        /// <summary>
        /// Получить анимацию перехода по прозрачности
        /// </summary>
        /// <param name="spriteActor">Актор спрайта</param>
        /// <param name="fadeFrom">Прозрачность начала</param>
        /// <param name="fadeTo">Прозрачность завершения</param>
        /// <param name="duration">Продолжительность анимации</param>
        /// <param name="ease">Ease</param>
        /// <returns>Анимация перехода по прозрачности</returns>
        public FadeAnimation GetFadeAnimation(SpriteActor spriteActor, float fadeFrom, float fadeTo,
            float duration, Ease ease)
        {
            FadeAnimation animation = new FadeAnimation(_gameContext);
            animation.SetId(_animationManagerService.GetId());
            animation.SetDuration(duration);
            animation.Setup(spriteActor, fadeFrom, fadeTo, duration, ease);
            return animation;
        }

        /// <summary>
        /// Получить анимацию шкалирования
        /// </summary>
        /// <param name="actor">Актор</param>
        /// <param name="scale">Масштаб шкалирования</param>
        /// <param name="duration">Продолжительность анимации шкалирования</param>
        /// <param name="ease">Ease</param>
        /// <returns>Анимация шкалирования</returns>
        public ScaleAnimation GetScaleAnimation(GameActor actor, Vector3 scale,
            float duration, Ease ease)
        {
            ScaleAnimation animation = new ScaleAnimation(_gameContext);
            animation.SetId(_animationManagerService.GetId());
            animation.SetDuration(duration);
            animation.Setup(actor, scale, duration, ease);
            return animation;
        }

        #endregion

        #region Tutorial

        /// <summary>
        /// Получить анимацию появления обучающей подсказки
        /// </summary>
        /// <param name="tutorialPointer">Обучающий указатель</param>
        /// <returns>Анимация появления обучающей подсказки</returns>
        public FadeAnimation GetTutorialHintFadeInAnimation(TutorialPointer tutorialPointer)
        {
            float duration = 0.25f;
            Ease ease = Ease.Linear;

            // The fade is run on the pointer's sprite, not on the tutorial pointer actor itself.
            return GetFadeAnimation(tutorialPointer.Pointer, 0f, 1f, duration, ease);
        }

        /// <summary>
        /// Получить анимацию исчезновения обучающей подсказки
        /// </summary>
        /// <param name="tutorialPointer">Обучающий указатель</param>
        /// <returns>Анимация исчезновения обучающей подсказки</returns>
        public FadeAnimation GetTutorialHintFadeOutAnimation(TutorialPointer tutorialPointer)
        {
            float duration = 0.25f;
            Ease ease = Ease.Linear;

            return GetFadeAnimation(tutorialPointer.Pointer, 1f, 0f, duration, ease);
        }

        /// <summary>
        /// Получить анимацию перемещения обучающей подсказки
        /// </summary>
        /// <param name="tutorialPointer">Обучающий указатель</param>
        /// <param name="toPosition">Целевая позиция</param>
        /// <returns>Анимация перемещения обучающей подсказки</returns>
        public MoveAnimation GetTutorialHintMoveAnimation(TutorialPointer tutorialPointer, Vector3 toPosition)
        {
            float duration = 1f;
            Ease ease = Ease.InOutQuad;

            // The move is run on the tutorial pointer actor itself, unlike the fades, which use
            // its sprite.
            return GetMoveAnimation(tutorialPointer, toPosition, duration, ease);
        }

        #endregion

        #region Fill

        /// <summary>
        /// Получить анимацию появления заполнения
        /// </summary>
        /// <param name="actor">Актор</param>
        public ScaleAnimation GetFillShowAnimation(GameActor actor)
        {
            // Scales to Vector3.one, so the actor ends at its normal size from whatever scale it
            // starts at.
            return GetScaleAnimation(actor, Vector3.one,
                AnimationConfigs.FillShowScaleTime, AnimationConfigs.FillShowScaleEase);
        }

        /// <summary>
        /// Получить анимацию подпрыгивания заполнения
        /// </summary>
        /// <param name="actor">Актор</param>
        /// <param name="bounceHeight">Высота подскока</param>
        /// <returns>Анимация подпрыгивания заполнения</returns>
        public BounceAnimation GetFillBounceAnimation(GameActor actor, float bounceHeight)
        {
            BounceAnimation animation = new BounceAnimation(_gameContext);
            animation.SetId(_animationManagerService.GetId());
            // Label 201 lets StopByLabel and StopByLabelAndTargetId stop all fill bounce
            // animations at once; no other builder here sets a label.
            animation.SetLabel(AnimationLabelTypes.PLACE);
            // The total duration comes from its own config value and is not derived from the up
            // and down times passed below.
            animation.SetDuration(AnimationConfigs.FillBounceDuration);
            animation.Setup(actor,
                AnimationConfigs.FillBounceUpTime, AnimationConfigs.FillBounceUpEase,
                AnimationConfigs.FillBounceDownTime, AnimationConfigs.FillBounceDownEase,
                bounceHeight);
            return animation;
        }

        #endregion

        #region Swap

        /// <summary>
        /// Получить анимацию корректного свайпового передвижения
        /// </summary>
        /// <param name="actor">Актор</param>
        /// <param name="priority">Приоритет анимации передвижения</param>
        /// <param name="movePosition">Позиция передвижения</param>
        /// <returns>Анимация корректного свайпового передвижения</returns>
        public CorrectSwapMoveAnimation GetCorrectSwapMoveAnimation(GameActor actor,
            SwapMovePriority priority, Vector3 movePosition)
        {
            CorrectSwapMoveAnimation animation = new CorrectSwapMoveAnimation(_gameContext);
            animation.SetId(_animationManagerService.GetId());
            animation.SetDuration(AnimationConfigs.CorrectSwapMoveDuration);

            // Primary moves grow, Secondary moves shrink, and any other priority keeps a neutral
            // scale of one.
            Vector3 scaleFactor = Vector3.one;
            switch (priority)
            {
                case SwapMovePriority.Primary:
                    scaleFactor = AnimationConfigs.CorrectSwapScaleUpFactor;
                    break;
                case SwapMovePriority.Secondary:
                    scaleFactor = AnimationConfigs.CorrectSwapScaleDownFactor;
                    break;
            }

            // The move and the scale use separate times and eases, so the scale change need not
            // end when the move does.
            animation.Setup(
                actor,
                movePosition,
                AnimationConfigs.CorrectSwapMoveTime,
                AnimationConfigs.CorrectSwapMoveEase,
                AnimationConfigs.CorrectSwapScaleTime,
                scaleFactor,
                AnimationConfigs.CorrectSwapScaleEase);
            return animation;
        }

        #endregion

        #region Shuffle

        /// <summary>
        /// Получить анимацию перемещения на фазе вперед при перемешивании
        /// </summary>
        /// <param name="actor">Актор</param>
        /// <param name="movePosition">Перемещение</param>
        /// <returns>Анимация перемещения на фазе вперед при перемешивании</returns>
        public MoveAnimation GetShuffleForwardPhaseMoveAnimation(GameActor actor, Vector3 movePosition)
        {
            // Forward and backward shuffle phases use separate times and eases from the configs,
            // so each phase can be tuned on its own.
            return GetMoveAnimation(actor, movePosition,
                AnimationConfigs.ShuffleForwardPhaseMoveTime,
                AnimationConfigs.ShuffleForwardPhaseMoveEase);
        }

        /// <summary>
        /// Получить анимацию перемещения на фазе назад при перемешивании
        /// </summary>
        /// <param name="actor">Актор</param>
        /// <param name="movePosition">Перемещение</param>
        /// <returns>Анимция перемещения на фазе назад при перемешивании</returns>
        public MoveAnimation GetShuffleBackwardPhaseMoveAnimation(GameActor actor, Vector3 movePosition)
        {
            return GetMoveAnimation(actor, movePosition,
                AnimationConfigs.ShuffleBackwardPhaseMoveTime,
                AnimationConfigs.ShuffleBackwardPhaseMoveEase);
        }

        #endregion

        #region LORVOZACase

        /// <summary>
        /// Анимация перемещения LORVOZA кейса вперед
        /// </summary>
        /// <param name="actor">Актор</param>
        /// <param name="movePosition">Перемещение</param>
        /// <returns>Анимация перемещения LORVOZA кейса вперед</returns>
        public MoveAnimation GetLORVOZACaseForwardMoveAnimation(GameActor actor, Vector3 movePosition)
        {
            // Uses the LORVOZACase move duration and ease configs; the forward and backward moves are
            // tuned separately.
            return GetMoveAnimation(actor, movePosition,
                AnimationConfigs.LORVOZACaseForwardMoveDuration,
                AnimationConfigs.LORVOZACaseForwardMoveEase);
        }

        /// <summary>
        /// Анимация перемещения LORVOZA кейса назад
        /// </summary>
        /// <param name="actor">Актор</param>
        /// <param name="movePosition">Перемещение</param>
        /// <returns>Анимация перемещения LORVOZA кейса назад</returns>
        public MoveAnimation GetLORVOZACaseBackwardMoveAnimation(GameActor actor, Vector3 movePosition)
        {
            return GetMoveAnimation(actor, movePosition,
                AnimationConfigs.LORVOZACaseBackwardMoveDuration,
                AnimationConfigs.LORVOZACaseBackwardMoveEase);
        }

        #endregion

        #region Match hint

        /// <summary>
        /// Анимация для подсказки при отсутствии возможных ходов - тряска
        /// </summary>
        /// <param name="actor">Актор фишки</param>
        /// <returns>Анимация для подсказки при отсутствии возможных ходов - тряска</returns>
        public MatchHintShakeAnimation GetMatchHintShakeAnimation(GameActor actor)
        {
            // Total duration and single rotation time are separate configs, so the rotation may
            // repeat within the full duration.
            MatchHintShakeAnimation animation = new MatchHintShakeAnimation(_gameContext);
            animation.SetId(_animationManagerService.GetId());
            animation.SetDuration(AnimationConfigs.MatchHintShakeDuration);
            animation.Setup(actor,
                AnimationConfigs.MatchHintShakeRotationTime,
                AnimationConfigs.MatchHintShakeRotationAngle,
                AnimationConfigs.MatchHintShakeRotationEase);
            return animation;
        }

        /// <summary>
        /// Анимация для подсказки при отсутствии возможных ходов - блик
        /// </summary>
        /// <param name="actor">Актор спрайта фишки</param>
        /// <returns>Анимация для подсказки при отсутствии возможных ходов - блик</returns>
        public MatchHintShineAnimation GetMatchHintShineAnimation(SpriteActor actor)
        {
            // The shine is set by the sprite's start tiling and an offset moving from start to end
            // at the given speed, within the total duration.
            MatchHintShineAnimation animation = new MatchHintShineAnimation(_gameContext);
            animation.SetId(_animationManagerService.GetId());
            animation.SetDuration(AnimationConfigs.MatchHintShineDuration);
            animation.Setup(actor,
                AnimationConfigs.MatchHintShineStartTiling,
                AnimationConfigs.MatchHintShineStartOffset,
                AnimationConfigs.MatchHintShineEndOffset,
                AnimationConfigs.MatchHintShineOffsetSpeed);
            return animation;
        }

        #endregion
    }
}
