/*
 * Turns a core Package into animation and counts its actions to decide when the task is done.
 * Setup stores the package and its units, first marking some units as power updates when a
 * pre-modification package is attached. Initialize tallies how many substrate, element, impact and
 * chain actions the top-level units carry and resets the handled counters. Run dispatches the
 * started signal, calls HandlePackage to insert one timeline per unit, optionally adds a
 * package-wide scores timeline and starts the whole timeline. Animation callbacks raise the
 * handled counters through the *Handled methods, and UpdateConditionCompletion sets the condition
 * flag once every counter reaches its expected value; subclasses set the scores mode after
 * base.Initialize and may override HandlePackage.
 */
using System.Collections.Generic;
using m3core.v3.api;
using m3core.v3.cmp;
using m3core.v3.type;
using Modules.Game.Core.Context;
using Modules.Game.Core.Controller.Task.Base.Types;
using Modules.Game.Core.Controller.Visual.Base;
using Modules.Game.Core.Controller.Visual.Base.Timeline;
using Modules.Game.Core.Data.Types.Enum.Package;

namespace Modules.Game.Core.Controller.Task.Impl.Gameplay.Packages.Base
{
    public abstract class ActionPackageTask : PackageTask
    {
        /// <summary>
        /// Set by Setup and cleared by Release; Initialize and Run expect it to be set.
        /// </summary>
        protected Package _package;
        protected List<ActionUnit> _packageUnits;
        /// <summary>
        /// UnitCenter animates scores per unit inside HandleAction, MatchCenter and CursorCenter
        /// animate them once for the package in Run, and None, the value Initialize sets, animates
        /// no scores.
        /// </summary>
        protected PackageScoresHandlingType _packageScoresType;
        /// <summary>
        /// Root timeline that every unit timeline is inserted into and that Run starts.
        /// </summary>
        protected AnimationTimeline _packageTimeline;
        /// <summary>
        /// Expected action counts, filled by Initialize from the package units.
        /// </summary>
        protected int _needHandleSubstrateActionsCount;
        protected int _needHandleElementActionsCount;
        protected int _needHandleImpactActionsCount;
        protected int _needHandleChainActionsCount;
        /// <summary>
        /// Handled action counts, raised by animation callbacks and compared with the expected
        /// counts.
        /// </summary>
        protected int _handledSubstrateActionsCount;
        protected int _handledElementActionsCount;
        protected int _handledImpactActionsCount;
        protected int _handledChainActionsCount;

        protected ActionPackageTask(GameContext gameContext) : base(gameContext)
        {
        }

        public Package Package { get => _package; }
        
        /// <summary>
        /// Pre-modification runs before the package is stored and edits the units of the given
        /// package in place.
        /// </summary>
        public void Setup(Package package)
        {
            Package preModification = package.preModification;
            if (preModification != null)
            {
                HandlePreModification(package, preModification);
            }
            
            _package = package;
            _packageUnits = package.packageUnits;
        }

        /// <summary>
        /// Needs Setup first, since it reads the package units.
        /// </summary>
        protected override void Initialize()
        {
            base.Initialize();

            _packageScoresType = PackageScoresHandlingType.None;
            _packageTimeline = _animationProviderService.GetTimeline();
            
            _needHandleSubstrateActionsCount = 0;
            _needHandleElementActionsCount = 0;
            _needHandleImpactActionsCount = 0;
            _needHandleChainActionsCount = 0;
            
            // Counts come from the top-level units only; for impacts a unit adds the size of its
            // impact list, so units with 2 and 3 impact items give an expected impact count of 5.
            for (int i = 0, length = _packageUnits.Count; i < length; i++)
            {
                ActionUnit packageUnit = _packageUnits[i];
                if (_coreProviderService.HasSubstrateAction(packageUnit))
                {
                    _needHandleSubstrateActionsCount++;
                }
                if (_coreProviderService.HasElementAction(packageUnit))
                {
                    _needHandleElementActionsCount++;
                }
                if (_coreProviderService.HasImpactAction(packageUnit))
                {
                    List<ActionUnit> impactItems = packageUnit.impactItems;
                    _needHandleImpactActionsCount += impactItems.Count;
                }
                if (_coreProviderService.HasChainAction(packageUnit))
                {
                    _needHandleChainActionsCount++;
                }
            }

            _handledSubstrateActionsCount = 0;
            _handledElementActionsCount = 0;
            _handledImpactActionsCount = 0;
            _handledChainActionsCount = 0;
        }

        /// <summary>
        /// Returns without changes if either package is null.
        /// </summary>
        protected void HandlePreModification(Package actionPackage, Package preModificationPackage)
        {
            if (actionPackage == null || preModificationPackage == null)
            {
                return;
            }
            
            List<ActionUnit> packageUnits = actionPackage.packageUnits;
            
            // For a combo super cluster every unit typed CURSOR becomes UPDATE_POWER, and the
            // pre-modification units are not consulted.
            if (actionPackage.typePower == TypePower.COMBO_SUPER_CLUSTER)
            {
                for (int i = 0, length = packageUnits.Count; i < length; i++)
                {
                    ActionUnit packageUnit = packageUnits[i];
                    if (packageUnit.typeModified == TypeModified.CURSOR)
                    {
                        packageUnit.typeModified = TypeModified.UPDATE_POWER;
                    }
                }
                return;
            }
            
            // Otherwise each pre-modification unit marks as UPDATE_POWER the first package unit
            // whose position compares equal with ==; the break keeps it from marking any later
            // unit at the same position.
            List<ActionUnit> preModificationUnits = preModificationPackage.packageUnits;
            for (int i = 0, length = preModificationUnits.Count; i < length; i++)
            {
                ActionUnit preModificationUnit = preModificationUnits[i];
                for (int j = 0, preLength = packageUnits.Count; j < preLength; j++)
                {
                    ActionUnit packageUnit = packageUnits[j];
                    if (preModificationUnit.getPosition == packageUnit.getPosition)
                    {
                        packageUnit.typeModified = TypeModified.UPDATE_POWER;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Default layout: every unit timeline is inserted at time zero, so all units animate
        /// together.
        /// </summary>
        protected override void HandlePackage()
        {
            for (int i = 0, length = _packageUnits.Count; i < length; i++)
            {
                ActionUnit packageUnit = _packageUnits[i];
                AnimationTimeline packageUnitTimeline = HandleAction(packageUnit, true, true, true);
                _packageTimeline.Insert(0, packageUnitTimeline);
            }
        }

        protected override void Run()
        {
            // Dispatched before any timeline is built.
            _packageHandlingStartedSignal.Dispatch(_package);
            
            HandlePackage();

            // UnitCenter is left out here because HandleAction already adds per-unit scores in
            // that mode.
            if (_packageScoresType == PackageScoresHandlingType.MatchCenter
                || _packageScoresType == PackageScoresHandlingType.CursorCenter)
            {
                AnimationTimeline scoresTimeline = HandleScores();
                _packageTimeline.Insert(0, scoresTimeline);
            }
            
            _animationManagerService.Start(_packageTimeline);
        }

        protected override void Complete()
        {
            _packageHandlingSuccessSignal.Dispatch(_package);
        }

        protected override void Release()
        {
            _package = null;
            _packageUnits = null;
            
            base.Release();
        }

        /// <summary>
        /// Builds one unit's timeline from its substrate, element, impact, chain and scores parts,
        /// all inserted at time zero; the flags pick which parts are built, and every call in these
        /// files passes true for all three. A null unit yields null.
        /// </summary>
        protected virtual AnimationTimeline HandleAction(ActionUnit packageUnit, bool needAction, bool needChain, bool needScores)
        {
            if (packageUnit == null)
            {
                return null;
            }

            AnimationTimeline unitTimeline = _animationProviderService.GetTimeline();

            // Each part handler returns null when the unit lacks that kind of action.
            if (needAction)
            {
                AnimationTimeline substrateTimeline = HandleSubstrateAction(packageUnit);
                unitTimeline.Insert(0, substrateTimeline);
                
                AnimationTimeline elementTimeline = HandleElementAction(packageUnit);
                unitTimeline.Insert(0, elementTimeline);
                
                AnimationTimeline impactTimeline = HandleImpactAction(packageUnit);
                unitTimeline.Insert(0, impactTimeline);
            }
            
            if (needChain)
            {
                AnimationTimeline chainTimeline = HandleChainAction(packageUnit);
                unitTimeline.Insert(0, chainTimeline);
            }

            if (needScores && _packageScoresType == PackageScoresHandlingType.UnitCenter)
            {
                AnimationTimeline scoresTimeline = HandleActionScores(packageUnit);
                unitTimeline.Insert(0, scoresTimeline);
            }
            
            return unitTimeline;
        }

        protected virtual AnimationTimeline HandleSubstrateAction(ActionUnit packageUnit)
        {
            if (!_coreProviderService.HasSubstrateAction(packageUnit))
            {
                return null;
            }

            // The builder receives a callback that routes each handled substrate piece to the
            // progress signal and the counter.
            System.Action<ActionUnitSub> actionCallback = unit =>
            {
                SubstrateActionHandled(unit);
            };
            AnimationTimeline substrateTimeline = _animationBuilderService.AnimateSubstrateAction(packageUnit, actionCallback);
            return substrateTimeline;
        }

        protected virtual AnimationTimeline HandleElementAction(ActionUnit packageUnit)
        {
            if (!_coreProviderService.HasElementAction(packageUnit))
            {
                return null;
            }
            
            System.Action<ActionUnit> actionCallback = unit =>
            {
                ElementActionHandled(unit);
            };
            
            AnimationTimeline elementTimeline;
            TypeModified typeModified = packageUnit.typeModified;
            
            // The modification type chooses which builder method animates the element.
            switch (typeModified)
            {
                case TypeModified.CREATE:
                {
                    elementTimeline = _animationBuilderService.AnimateElementCreateAction(packageUnit, actionCallback);
                    break;
                }
                case TypeModified.UPDATE:
                {
                    elementTimeline = _animationBuilderService.AnimateElementUpdateAction(packageUnit, actionCallback);
                    break;
                }
                case TypeModified.UPDATE_POWER:
                {
                    elementTimeline = _animationBuilderService.AnimateElementUpdatePowerAction(packageUnit, actionCallback);
                    break;
                }
                case TypeModified.UPDATE_PROPERTY_LAYER:
                {
                    elementTimeline = _animationBuilderService.AnimateElementUpdatePropertyLayerAction(packageUnit, actionCallback);
                    break;
                }
                case TypeModified.UPDATE_PROPERTY:
                {
                    elementTimeline = _animationBuilderService.AnimateElementUpdatePropertyAction(packageUnit, actionCallback);
                    break;
                }
                case TypeModified.DELETE:
                {
                    elementTimeline = _animationBuilderService.AnimateElementDeleteAction(packageUnit, actionCallback);
                    break;
                }
                default:
                    // Types without a builder still get a timeline whose callback fires at time
                    // zero, so the element or impact counter advances and completion stays
                    // reachable.
                    elementTimeline = _animationProviderService.GetTimeline();
                    elementTimeline.InsertCallback(0, ignored => actionCallback.Invoke(packageUnit));
                    break;
            }

            return elementTimeline;
        }
        /// <summary>
        /// Recurses through HandleAction for every impact item, all at time zero, so nested impact
        /// items are handled the same way.
        /// </summary>
        protected virtual AnimationTimeline HandleImpactAction(ActionUnit packageUnit)
        {
            if (!_coreProviderService.HasImpactAction(packageUnit))
            {
                return null;
            }
            
            AnimationTimeline impactTimeline = _animationProviderService.GetTimeline();
            List<ActionUnit> impactUnits = packageUnit.impactItems;
            for (int i = 0, length = impactUnits.Count; i < length; i++)
            {
                ActionUnit impactUnit = impactUnits[i];
                AnimationTimeline impactUnitTimeline = HandleAction(impactUnit, true, true, true);
                impactTimeline.Insert(0, impactUnitTimeline);
            }
            
            return impactTimeline;
        }

        /// <summary>
        /// When the timeline reaches time zero, appends the unit's chain package to the shared
        /// HandlingPackages list and then counts the chain action.
        /// </summary>
        protected AnimationTimeline HandleChainAction(ActionUnit packageUnit)
        {
            if (!_coreProviderService.HasChainAction(packageUnit))
            {
                return null;
            }

            AnimationTimeline chainTimeline = _animationProviderService.GetTimeline();
            chainTimeline.InsertCallback(0, ignored =>
            {
                List<IPackage> handlingPackages = _handlingModel.HandlingPackages;
                handlingPackages.Add(packageUnit.chain);
                
                ChainActionHandled(packageUnit);
            });
            return chainTimeline;
        }

        /// <summary>
        /// Per-unit scores, used in UnitCenter mode.
        /// </summary>
        protected AnimationTimeline HandleActionScores(ActionUnit packageUnit)
        {
            if (!_coreProviderService.HasScoresAction(packageUnit))
            {
                return null;
            }
            
            System.Action<int> actionCallback = scores =>
            {
                ScoresActionHandled(scores);
            };
            AnimationTimeline scoresTimeline = _animationBuilderService.AnimateScoresAction(packageUnit, actionCallback);
            return scoresTimeline;
        }
        
        /// <summary>
        /// Package-wide scores, placed according to the current scores mode.
        /// </summary>
        protected AnimationTimeline HandleScores()
        {
            if (!_coreProviderService.HasScoresAction(_package))
            {
                return null;
            }
            
            System.Action<int> actionCallback = scores =>
            {
                ScoresActionHandled(scores);
            };
            AnimationTimeline scoresTimeline = _animationBuilderService.AnimateScoresAction(_package, _packageScoresType, actionCallback);
            return scoresTimeline;
        }

        /// <summary>
        /// Floor progress is reported before counting, so the signal also goes out for the action
        /// that completes the task.
        /// </summary>
        protected void SubstrateActionHandled(ActionUnitSub packageUnitSubstrate)
        {
            _updateTargetFloorsProgressSignal.Dispatch(packageUnitSubstrate);
            
            _handledSubstrateActionsCount++;
            UpdateConditionCompletion();
        }
        
        /// <summary>
        /// Units flagged as impact actions count toward the impact counter, matching Initialize,
        /// which counts impact items under impacts rather than elements.
        /// </summary>
        protected void ElementActionHandled(ActionUnit packageUnit)
        {
            _updateTargetElementsProgressSignal.Dispatch(packageUnit);
            
            if (packageUnit.isImpactAction)
            {
                _handledImpactActionsCount++;
            }
            else
            {
                _handledElementActionsCount++;
            }
            UpdateConditionCompletion();
        }

        protected void ChainActionHandled(ActionUnit packageUnit)
        {
            _handledChainActionsCount++;
            UpdateConditionCompletion();
        }
        
        /// <summary>
        /// Scores change only the player's score and play no part in completion.
        /// </summary>
        protected void ScoresActionHandled(int scores)
        {
            _changePlayerScoresSignal.Dispatch(scores);
        }

        /// <summary>
        /// Sets the flag only when all four pairs match, e.g. expected counts 1, 2, 5 and 0 need
        /// exactly 1, 2, 5 and 0 handled actions; nothing here clears it again.
        /// </summary>
        protected void UpdateConditionCompletion()
        {
            if (_needHandleSubstrateActionsCount == _handledSubstrateActionsCount
                && _needHandleElementActionsCount == _handledElementActionsCount
                && _needHandleImpactActionsCount == _handledImpactActionsCount
                && _needHandleChainActionsCount == _handledChainActionsCount)
            {
                _conditionComplete = true;
            }
        }
    }
}
