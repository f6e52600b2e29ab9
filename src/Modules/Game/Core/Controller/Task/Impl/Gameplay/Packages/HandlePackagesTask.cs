/*
 * Drives a batch of packages to completion. Setup stores the list in the shared handling model.
 * Initialize records the expected count, resets the handled count and subscribes to per-package
 * success. Each tick removes the first package and starts a task chosen by package type and by
 * match shape or power. Each success report increments the handled count, and once the model
 * reports the batch complete, the completion flag is raised. Complete dispatches the batch signal,
 * and Release unsubscribes and clears the list.
 */
using System.Collections.Generic;
using Modules.Game.Core.Controller.Task.Base;
using Modules.Game.Core.Context;
using Modules.Game.Core.Controller.Task.Impl.Gameplay.Packages.Booster;
using Modules.Game.Core.Controller.Task.Impl.Gameplay.Packages.BottomRow;
using Modules.Game.Core.Controller.Task.Impl.Gameplay.Packages.Combo;
using Modules.Game.Core.Controller.Task.Impl.Gameplay.Packages.Fireworks;
using Modules.Game.Core.Controller.Task.Impl.Gameplay.Packages.Match;
using Modules.Game.Core.Controller.Task.Impl.Gameplay.Packages.Plague;
using Modules.Game.Core.Controller.Task.Impl.Gameplay.Packages.PowerUp;
using m3core.v3.api;
using m3core.v3.cmp;
using m3core.v3.type;

namespace Modules.Game.Core.Controller.Task.Impl.Gameplay.Packages
{
    public class HandlePackagesTask : GameTask
    {
        public HandlePackagesTask(GameContext gameContext) : base(gameContext)
        {

        }

        /// <summary>
        /// Stores the caller's list object itself, so the packages removed each tick also disappear
        /// from the caller's list; Initialize reads this list, so call Setup first.
        /// </summary>
        public void Setup(List<IPackage> packages)
        {
            _handlingModel.HandlingPackages = packages;
        }

        #region Overrides
        protected override void Initialize()
        {
            base.Initialize();

            List<IPackage> packages = _handlingModel.HandlingPackages;

            // The expected count comes from the core service rather than from packages.Count, and
            // it is stored beside a handled count that is reset to 0 for this batch.
            int needHandlePackagesCount = _coreProviderService.GetUnpackedPackagesCount(packages);
            _handlingModel.NeedHandlePackagesCount = needHandlePackagesCount;
            _handlingModel.HandledPackagedCount = 0;
            // Subscribed here and removed in Release, so this task counts success reports only
            // while it is alive.
            _packageHandlingSuccessSignal.AddListener(PackageHandlingSuccess);
        }

        protected override void TickEnter(float deltaTime)
        {
            List<IPackage> packages = _handlingModel.HandlingPackages;
            // Starts one package per tick, so three packages start on three successive ticks;
            // ticks with an empty list only run the base tick.
            if (packages != null && packages.Count > 0)
            {
                IPackage package = packages[0];
                // The package is removed before it is handled, so it is started at most once even
                // when handling returns early.
                packages.RemoveAt(0);
                HandlePackage(package);
            }

            base.TickEnter(deltaTime);
        }

        protected override void Complete()
        {
            // Reports the whole batch as done, separate from the per-package signal counted in
            // PackageHandlingSuccess.
            _packagesHandlingSuccessSignal.Dispatch();
        }

        protected override void Release()
        {
            // Unsubscribing keeps a released task from counting success reports of later batches,
            // and the list reference is then dropped from the shared model.
            _packageHandlingSuccessSignal.RemoveListener(PackageHandlingSuccess);
            _handlingModel.HandlingPackages = null;
            base.Release();
        }
        #endregion

        #region Methods
        /// <summary>
        /// Maps a package to its task through the task provider. Match packages go by match shape,
        /// and booster, combo and power-up packages go by power type. Fireworks, plague growth and
        /// boot grabbing go by package type alone. Any combination without a case leaves task null,
        /// and nothing is started.
        /// </summary>
        private void HandlePackage(IPackage package)
        {
            TypeActionPackage packageType = package.typePackage;
            TypePower packagePowerType = package.typePower;
            GameTask task = null;

            switch (packageType)
            {
                case (TypeActionPackage.MATCH):
                    var matchPackage = package as Package;
                    // Match, booster and combo packages must be the concrete Package type; any
                    // other implementation is dropped here without starting a task.
                    if (matchPackage == null)
                    {
                        return;
                    }

                    TypeMatchShape matchPackageMatchType = matchPackage.typeMatch;
                    switch (matchPackageMatchType)
                    {
                        // Horizontal and vertical variants share one task for four- and
                        // five-matches, and the L and T shapes share MatchLTTask.
                        case (TypeMatchShape.MASK_MATCH3):
                            task = _taskProviderService.GetMatch3Task(matchPackage);
                            break;
                        case (TypeMatchShape.MASK_MATCH4_HOR):
                        case (TypeMatchShape.MASK_MATCH4_VER):
                            task = _taskProviderService.GetMatch4Task(matchPackage);
                            break;
                        case (TypeMatchShape.MASK_MATCH5_HOR):
                        case (TypeMatchShape.MASK_MATCH5_VER):
                            task = _taskProviderService.GetMatch5Task(matchPackage);
                            break;
                        case (TypeMatchShape.MASK_MATCH_RECT):
                            task = _taskProviderService.GetMatchRectTask(matchPackage);
                            break;
                        case (TypeMatchShape.MASK_L):
                        case (TypeMatchShape.MASK_T):
                            task = _taskProviderService.GetMatchLTTask(matchPackage);
                            break;
                    }
                    break;
                case (TypeActionPackage.BOOSTER):
                    var boosterPackage = package as Package;
                    if (boosterPackage == null)
                    {
                        return;
                    }

                    // Booster tasks are chosen by the package's power type, which was read before
                    // the cast; both line orientations map to one task.
                    switch (packagePowerType)
                    {
                        case (TypePower.BOOSTER_CLUSTER_BOMB):
                            task = _taskProviderService.GetCBoosterTask(boosterPackage);
                            break;
                        case (TypePower.BOOSTER_BOMB_3x3):
                            task = _taskProviderService.GetBBoosterTask(boosterPackage);
                            break;
                        case (TypePower.BOOSTER_SUPER):
                            task = _taskProviderService.GetSBoosterTask(boosterPackage);
                            break;
                        case (TypePower.BOOSTER_LINE_HOR):
                        case (TypePower.BOOSTER_LINE_VER):
                            task = _taskProviderService.GetHVBoosterTask(boosterPackage);
                            break;
                    }
                    break;
                case (TypeActionPackage.BOOSTER_COMBO):
                    var comboPackage = package as Package;
                    if (comboPackage == null)
                    {
                        return;
                    }

                    switch (packagePowerType)
                    {
                        // Several combo powers come in orientation pairs that share a task.
                        // COMBO_SUPER_LINES, COMBO_SUPER_BOMB and COMBO_SUPER_CLUSTER go to
                        // subclasses of HVBCSComboTask, so they share its two-phase handling.
                        case (TypePower.COMBO_CROSS_LINE):
                            task = _taskProviderService.GetHVHVComboTask(comboPackage);
                            break;
                        case (TypePower.COMBO_LINE_3_VER):
                        case (TypePower.COMBO_LINE_3_HOR):
                            task = _taskProviderService.GetHVBComboTask(comboPackage);
                            break;
                        case (TypePower.COMBO_BOMB_5x6):
                        case (TypePower.COMBO_BOMB_6x5):
                            task = _taskProviderService.GetBBComboTask(comboPackage);
                            break;
                        case (TypePower.COMBO_CLUSTER_LINE_VER):
                        case (TypePower.COMBO_CLUSTER_LINE_HOR):
                            task = _taskProviderService.GetHVCComboTask(comboPackage);
                            break;
                        case (TypePower.COMBO_CLUSTER_BOMB):
                            task = _taskProviderService.GetBCComboTask(comboPackage);
                            break;
                        case (TypePower.COMBO_DOUBLE_CLUSTER):
                            task = _taskProviderService.GetCCComboTask(comboPackage);
                            break;
                        case (TypePower.COMBO_SUPER_LINES):
                            task = _taskProviderService.GetHVSComboTask(comboPackage);
                            break;
                        case (TypePower.COMBO_SUPER_BOMB):
                            task = _taskProviderService.GetBSComboTask(comboPackage);
                            break;
                        case (TypePower.COMBO_SUPER_CLUSTER):
                            task = _taskProviderService.GetCSComboTask(comboPackage);
                            break;
                        case (TypePower.COMBO_SUPER_DUPER):
                            task = _taskProviderService.GetSSComboTask(comboPackage);
                            break;
                    }
                    break;
                case (TypeActionPackage.POWER_UP):
                    switch (packagePowerType)
                    {
                        // The case power-up is the only one cast to PackagePowerUpCase, because
                        // CasePowerUpTask reads that type's shuffle units.
                        case (TypePower.POWER_UP_NET):
                            task = _taskProviderService.GetNetPowerUpTask(package as Package);
                            break;
                        case (TypePower.POWER_UP_TRUMPET_VER):
                        case (TypePower.POWER_UP_TRUMPET_HOR):
                            task = _taskProviderService.GetDreamTrumpetPowerUpTask(package as Package);
                            break;
                        case (TypePower.POWER_UP_FROBSCOTTLE):
                            task = _taskProviderService.GetFrobscottlePowerUpTask(package as Package);
                            break;
                        case (TypePower.POWER_UP_SNOZZCUMBER):
                            task = _taskProviderService.GetSnozzcumberPowerUpTask(package as Package);
                            break;
                        case (TypePower.POWER_UP_CASE):
                            task = _taskProviderService.GetCasePowerUpTask(package as PackagePowerUpCase);
                            break;
                    }

                    break;
                case (TypeActionPackage.FIREWORKS):
                    // These three package types pick their task by package type alone and ignore
                    // the power type.
                    task = _taskProviderService.GetFireworksTask(package as Package);
                    break;
                case (TypeActionPackage.PLAGUE_GROW):
                    task = _taskProviderService.GetPlagueGrowTask(package as Package);
                    break;
                case (TypeActionPackage.GRAB_BOOTS):
                    task = _taskProviderService.GetBottomRowTask(package as Package);
                    break;
            }

            // Only a resolved task is started. CasePowerUpTask, for one, reports back through the
            // per-package success signal counted below.
            if (task != null)
                _taskManagerService.Start(task);
        }
        #endregion

        #region Callbacks
        private void PackageHandlingSuccess(IPackage package)
        {
            // Null packages are ignored and do not count toward the batch.
            if (package == null)
                return;

            _handlingModel.HandledPackagedCount++;
            // Completion is decided by the shared model's flag after each increment, not by
            // comparing counts here.
            if (_handlingModel.HandlingPackagesComplete)
            {
                _conditionComplete = true;
            }
        }
        #endregion
    }
}
