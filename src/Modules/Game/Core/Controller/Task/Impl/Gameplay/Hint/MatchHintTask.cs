/*
 * Shows one possible match as a hint. Run picks a random StepMatch from the list passed to Setup
 * and builds one timeline for it. Every element of that match gets a dream effect at its box
 * position plus shake and shine animations on its gem, all starting at time zero. While the
 * timeline runs, the chosen match is published as the handling model's possible match, and
 * releasing the timeline clears it again. The hint model receives the start and end times and a
 * raised counter, which is also dispatched with the started signal, and the condition flag is set
 * when the timeline completes.
 */
using System.Collections.Generic;
using m3core.v3.cmp;
using Modules.Game.Core.Context;
using Modules.Game.Core.Controller.Task.Base;
using Modules.Game.Core.Controller.Task.Base.Types;
using Modules.Game.Core.Controller.Visual.Base.Timeline;
using Modules.Game.Core.Controller.Visual.Impl.Animations.Hint;
using Modules.Game.Core.Controller.Visual.Impl.Effects.Hints;
using Modules.Game.Core.Data.Types.Const.Entity;
using Modules.Game.Core.Service.Heartbeat;
using Modules.Game.Core.View.Actor.Base;
using Modules.Game.Core.View.Actor.Views;
using UnityEngine;

namespace Modules.Game.Core.Controller.Task.Impl.Gameplay.Hint
{
    public class MatchHintTask : GameTask
    {
        /// <summary>
        /// Candidate matches, held by reference until Release drops them.
        /// </summary>
        private List<StepMatch> _possibleMatches;

        public MatchHintTask(GameContext gameContext) : base(gameContext)
        {
        }

        /// <summary>
        /// Must be called with a non-empty list before Run, since Run indexes into it.
        /// </summary>
        public void Setup(List<StepMatch> possibleMatches)
        {
            _possibleMatches = possibleMatches;
        }

        protected override void Run()
        {
            StepMatch stepPossibleMatch = GetRandomPossibleMatch();
            
            List<m3core.v3.api.IElement> currentElements = stepPossibleMatch.elements;
            AnimationTimeline hintMatchTimeline = _animationProviderService.GetTimeline();
            hintMatchTimeline.SetLabel(EntityLabels.HintAnimation);
            for (int i = 0, length = currentElements.Count; i < length; i++)
            {
                m3core.v3.api.IElement element = currentElements[i];
                m3core.v3.api.IBox box = element.parent;
                PVector2 position = box.position;
                // The effect is placed at the element's parent box position, not at the gem view.
                HintDreamEffect hintDreamEffect = _effectProviderService.GetHintDreamEffect(0, position, true);
                hintMatchTimeline.Insert(0f, hintDreamEffect);
                
                ElementView elementView = _elementViewProviderService.GetView(element.id);
                MatchHintShakeAnimation matchHintShakeAnimation = _animationProviderService.GetMatchHintShakeAnimation(elementView.Gem);
                hintMatchTimeline.Insert(0f, matchHintShakeAnimation);
                MatchHintShineAnimation matchHintShineAnimation = _animationProviderService.GetMatchHintShineAnimation(elementView.Gem);
                hintMatchTimeline.Insert(0f, matchHintShineAnimation);
            }
            
            // Clearing on release rather than on complete ties the published match to the
            // timeline's lifetime.
            hintMatchTimeline.SetOnRelease(ignored =>
            {
                _handlingModel.HandlingPossibleMatch = null;
            });
            hintMatchTimeline.SetOnComplete(ignored =>
            {
                _conditionComplete = true;
            });

            _handlingModel.HandlingPossibleMatch = stepPossibleMatch;
            _hintModel.LastMatchHintsStartTime = HeartbeatService.Time;
            // End time is start plus the whole timeline duration, e.g. a start of 12.0 and a
            // duration of 1.5 give 13.5.
            _hintModel.LastMatchHintsEndTime = _hintModel.LastMatchHintsStartTime + hintMatchTimeline.TotalDuration();
            _hintModel.MatchHintsCount++;

            _animationManagerService.Start(hintMatchTimeline);

            _matchHintHandlingStartedSignal.Dispatch(_hintModel.MatchHintsCount);
        }

        protected override void Release()
        {
            _possibleMatches = null;
            
            base.Release();
        }

        private StepMatch GetRandomPossibleMatch()
        {
            // Unity's integer Random.Range excludes the upper bound, so with 4 matches the index
            // is 0 to 3; an empty list yields 0 and the indexer throws.
            int random = Random.Range(0, _possibleMatches.Count);
            StepMatch stepPossibleMatch = _possibleMatches[random];
            return stepPossibleMatch;
        }
    }
}
