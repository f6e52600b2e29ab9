/*
 * Shows a tutorial pointer hint for the step given to Setup. Run places the pointer at the first
 * input element. For a match step it adds a move to the second element, and for a trumpet powerup
 * step a move to the last element; a net powerup step only gets a fixed pointer. The timeline
 * fades the pointer in, moves it if there is a move, and fades it out; without a move it holds for
 * 1.5 after the fade-in ends. Before starting, Run records the hint's start time, expected end
 * time and count on the hint model, which WatchPlayerActivityTask reads to space out later
 * tutorial hints.
 */
using Modules.Game.Core.Controller.Task.Base;
using Modules.Game.Core.Context;
using Modules.Game.Core.Controller.Visual.Impl.Animations.Fade;
using Modules.Game.Core.Controller.Visual.Impl.Animations.Move;
using Modules.Game.Core.Controller.Visual.Base.Timeline;
using Modules.Game.Core.Data.Types.Const.Entity;
using Modules.Game.Core.Data.Types.Const.Layer;
using Modules.Game.Core.Service.Heartbeat;
using Modules.Game.Core.View.Actor.Effects.Tutorial;
using m3core.v3.game.api;
using m3core.v3.game.cmp;
using m3core.v3.type;
using UnityEngine;

namespace Modules.Game.Core.Controller.Task.Impl.Gameplay.Tutorial
{
    public class TutorialHintTask : GameTask
    {
        #region Fields

        private SGTutorial _tutorialStep;

        #endregion

        public TutorialHintTask(GameContext gameContext) : base(gameContext)
        {
        }

        #region Methods

        public void Setup(SGTutorial tutorialStep)
        {
            _tutorialStep = tutorialStep;
        }

        #endregion

        #region TaskBase

        protected override void Run()
        {
            // A match step needs at least two input elements and a net or trumpet step at least
            // one; the indexing below fails otherwise.
            GElement[] elements = _tutorialStep.inputElements;
            TutorialPointer tutorialPointer = _actorProviderService.GetTutorialPointer();
            // Stays null for the net powerup and for any step type other than MATCH_SET and
            // POWER_UP_SET, which sends the timeline to the fade-only branch below.
            MoveAnimation moveAnimation = null;

            if (_tutorialStep.type == TypeTutorial.MATCH_SET)
            {
                GElement firstElement = elements[0];
                GElement secondElement = elements[1];

                Vector3 position =
                    _gridService.GetPosition(firstElement.position, SortingLayers.TutorialPointerEffect);
                tutorialPointer.SetLocalPosition(position);

                Vector3 hoverPosition =
                    _gridService.GetPosition(secondElement.position, SortingLayers.TutorialPointerEffect);
                // The pointer starts on the first element and moves to the second.
                moveAnimation = _animationProviderService.GetTutorialHintMoveAnimation(tutorialPointer, hoverPosition);
            }
            else if (_tutorialStep.type == TypeTutorial.POWER_UP_SET)
            {
                if (_tutorialStep.activePowerUp == TypePower.POWER_UP_NET)
                {
                    GElement firstElement = elements[0];
                    Vector3 position =
                        _gridService.GetPosition(firstElement.position, SortingLayers.TutorialPointerEffect);
                    tutorialPointer.SetLocalPosition(position);
                }
                else if (_tutorialStep.activePowerUp == TypePower.POWER_UP_TRUMPET)
                {
                    GElement firstElement = elements[0];
                    // With a single input element, first and last are the same element, so the
                    // move ends where it starts.
                    GElement lastElement = elements[elements.Length - 1];

                    Vector3 firstPosition =
                        _gridService.GetPosition(firstElement.position, SortingLayers.TutorialPointerEffect);
                    tutorialPointer.SetLocalPosition(firstPosition);

                    Vector3 lastPosition =
                        _gridService.GetPosition(lastElement.position, SortingLayers.TutorialPointerEffect);
                    moveAnimation =
                        _animationProviderService.GetTutorialHintMoveAnimation(tutorialPointer, lastPosition);
                }
            }

            AnimationTimeline timeline = _animationProviderService.GetTimeline();
            timeline.SetLabel(EntityLabels.TutorialPointerAnimation);

            FadeAnimation fadeInAnimation = _animationProviderService.GetTutorialHintFadeInAnimation(tutorialPointer);
            FadeAnimation fadeOutAnimation = _animationProviderService.GetTutorialHintFadeOutAnimation(tutorialPointer);

            if (moveAnimation != null)
            {
                timeline.Append(fadeInAnimation);
                timeline.Append(moveAnimation);
                timeline.Append(fadeOutAnimation);
            }
            else
            {
                // The fade-out starts 1.5 after the fade-in ends. Example: a 0.3 fade-in puts the
                // fade-out at 1.8.
                float waitEndDelay = fadeInAnimation.Duration + 1.5f;
                timeline.Insert(0, fadeInAnimation);
                timeline.Insert(waitEndDelay, fadeOutAnimation);
            }

            // The pointer is removed through the actor manager when the timeline is released, not
            // when it completes.
            timeline.SetOnRelease(task => { _actorManagerService.Remove(tutorialPointer); });
            timeline.SetOnComplete(task =>
            {
                _conditionComplete = true;
            });

            _hintModel.LastTutorialHintsStartTime = HeartbeatService.Time;
            // The end time is predicted from the timeline's total duration at this point, so it
            // assumes the hint plays to the end. WatchHintsTime counts the tutorial interval from
            // this value.
            _hintModel.LastTutorialHintsEndTime = _hintModel.LastTutorialHintsStartTime + timeline.TotalDuration();
            _hintModel.TutorialHintsCount++;

            _animationManagerService.Start(timeline);
        }

        #endregion
    }
}
