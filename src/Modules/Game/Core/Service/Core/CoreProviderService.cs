/*
 * Gives the rest of the game one entry point into the match-3 core: almost every method forwards
 * to the core logic or core loop objects read from _coreModel, and returns what they report about
 * the level, field, tiles, substrates, elements, targets, input, power-ups and tutorial steps. A
 * few methods add their own work on top. GetTile scans a tile grid it is given, and
 * GetRandomElements samples elements. The unpack methods flatten packages whose action units link
 * to further packages through their chain field. Neither core object is cached: the private
 * properties at the end re-read _coreModel on every access, so a replaced core is picked up
 * immediately.
 */
namespace Modules.Game.Core.Service.Core
{
    using System;
    using global::System.Collections.Generic;
    using m3core.v3.api;
    using m3core.v3.cmp;
    using m3core.v3.game.cmp;
    using m3core.v3.game.api;
    using m3core.v3.impl;
    using m3core.v3.type;
    using Modules.Game.Core.Context;
    using Modules.Game.Core.Data.Types.Enum.Input;
    using Modules.Game.Core.Service.Base;
    using UnityEngine;

    public class CoreProviderService : ServiceBase
    {
        #region Constructors

        public CoreProviderService(GameContext gameContext) : base(gameContext) { }

        #endregion

        #region Public behaviours

        /// <summary>
        /// Returns whatever CoreLogic the core model holds right now, re-read on every call rather
        /// than stored.
        /// </summary>
        public m3core.v3.game.CoreLogic GetCoreLogic()
        {
            return _coreLogic;
        }

        #region Level behaviours

        public int GetLevelNumber()
        {
            LevelConfig levelConfig = _coreLogic.levelConfig;
            int result = levelConfig.numberLevel;

            return result;
        }

        #endregion

        #region Field behaviours

        public TypeField GetFieldType()
        {
            IField field = _coreLogic.field;
            TypeField result = field.typeField;

            return result;
        }

        public PVector2 GetFieldSize()
        {
            IField field = _coreLogic.field;
            PVector2 result = field.size;

            return result;
        }

        #endregion

        #region Target behaviours

        public ITarget GetTarget()
        {
            ITarget result = _coreLoop.target;

            return result;
        }
        
        /// <summary>
        /// Requires a target on the core loop: a null result from GetTarget makes the
        /// findSettingByArgs call throw.
        /// </summary>
        public TrSetting GetTargetSettings(int color, TypeElement type)
        {
            ITarget target = GetTarget();
            TrSetting result = target.findSettingByArgs(color, type);

            return result;
        }

        /// <summary>
        /// The core loop's isLevelComplete member holds a LevelState value rather than a bool, and
        /// is passed on unchanged.
        /// </summary>
        public LevelState GetTargetState()
        {
            LevelState result = _coreLoop.isLevelComplete;

            return result;
        }

        #endregion

        #region Tile behaviours

        public GTile[,] GetTiles()
        {
            GTile[,] result = _coreLogic.getTilesField();

            return result;
        }

        public GTile GetTile(int id)
        {
            GTile result = _coreLogic.getGTile(id);

            return result;
        }

        public GTile GetTile(PVector2 coord)
        {
            GTile result = _coreLogic.getGTile(coord);

            return result;
        }

        /// <summary>
        /// Linear scan of a caller-supplied grid; every cell must be non-null, since tile.id is
        /// read without a check. Returns null when no tile has the id.
        /// </summary>
        public GTile GetTile(GTile[,] tiles, int id)
        {
            GTile target = null;

            int width = tiles.GetLength(0);
            int height = tiles.GetLength(1);
            for (int i = 0; i < width; i++)
            {
                for (int j = 0; j < height; j++)
                {
                    GTile tile = tiles[i, j];
                    if (tile.id != id)
                    {
                        continue;
                    }

                    target = tile;

                    // This break leaves only the inner loop, so the scan goes on over later first
                    // indices. With a duplicate id in a 3x2 grid at [0,1] and [2,0], the tile at
                    // [2,0] is returned.
                    break;
                }
            }

            return target;
        }

        /// <summary>
        /// A null substrate yields null without scanning; otherwise the tile is looked up by the
        /// substrate's position through the coordinate overload below.
        /// </summary>
        public GTile GetTile(GTile[,] tiles, GSubstrate substrate)
        {
            GTile result = null;
            if (substrate != null)
            {
                result = GetTile(tiles, substrate.position);
            }

            return result;
        }

        /// <summary>
        /// Same scan shape as the id overload, matching by PVector2's != operator. As there, break
        /// exits only the inner loop, and a null cell throws.
        /// </summary>
        public GTile GetTile(GTile[,] tiles, PVector2 coord)
        {
            GTile target = null;

            int width = tiles.GetLength(0);
            int height = tiles.GetLength(1);
            for (int i = 0; i < width; i++)
            {
                for (int j = 0; j < height; j++)
                {
                    GTile tile = tiles[i, j];
                    PVector2 pos = tile.position;
                    if (pos != coord)
                    {
                        continue;
                    }

                    target = tile;

                    break;
                }
            }

            return target;
        }

        public List<GTile> GetTilesAtRow(int index)
        {
            List<GTile> result = _coreLogic.getTilesAtRows(index);

            return result;
        }

        /// <summary>
        /// Same row lookup, but through the core's FF variant with true as the second argument.
        /// </summary>
        public List<GTile> GetTilesAtRowBounds(int index)
        {
            List<GTile> result = _coreLogic.getTilesAtRowsFF(index, true);

            return result;
        }

        /// <summary>
        /// FindAll builds a new list, so the core's row list is not modified. A null row list from
        /// the core is passed back as null. A null predicate makes FindAll throw.
        /// </summary>
        public List<GTile> GetTilesAtRow(int index, Predicate<GTile> predicate)
        {
            List<GTile> result = _coreLogic.getTilesAtRows(index);
            if (result != null)
            {
                result = result.FindAll(predicate);
            }

            return result;
        }

        public List<GTile> GetTilesAtCol(int index)
        {
            List<GTile> result = _coreLogic.getTilesAtColumns(index);

            return result;
        }

        /// <summary>
        /// Column counterpart of GetTilesAtRowBounds, with the same FF variant and true argument.
        /// </summary>
        public List<GTile> GetTilesAtColBounds(int index)
        {
            List<GTile> result = _coreLogic.getTilesAtColumnsFF(index, true);

            return result;
        }

        /// <summary>
        /// Column counterpart of the filtered row lookup; null from the core is returned as is.
        /// </summary>
        public List<GTile> GetTilesAtCol(int index, Predicate<GTile> predicate)
        {
            List<GTile> result = _coreLogic.getTilesAtColumns(index);
            if (result != null)
            {
                result = result.FindAll(predicate);
            }

            return result;
        }

        #endregion

        #region Substrate behaviours

        public GSubstrate GetSubstrate(int id)
        {
            GSubstrate result = _coreLogic.getGSubstrate(id);

            return result;
        }

        public GSubstrate GetSubstrate(PVector2 coord)
        {
            GSubstrate result = _coreLogic.getGSubstrate(coord);

            return result;
        }

        #endregion

        #region Element behaviours

        public GElement GetElement(int id)
        {
            GElement result = _coreLogic.getGElement(id);

            return result;
        }

        public GElement GetElement(PVector2 coord)
        {
            GElement result = _coreLogic.getGElement(coord);

            return result;
        }

        /// <summary>
        /// Asks the core for the element one step from coord in the given core Direction, not for
        /// the element at coord itself.
        /// </summary>
        public GElement GetElement(PVector2 coord, Direction direction)
        {
            GElement result = _coreLogic.getGElementByDirection(coord, direction);

            return result;
        }

        public List<GElement> GetElements()
        {
            List<GElement> result = _coreLogic.getGElements();

            return result;
        }

        public List<GElement> GetElements(Predicate<GElement> condition)
        {
            List<GElement> result = _coreLogic.getGElements(condition);

            return result;
        }

        /// <summary>
        /// Picks count distinct elements matching condition without shuffling. count is first
        /// clamped to the match total, and zero gives null rather than an empty list. count must
        /// not be negative: a negative value passes the zero check and then reaches the List
        /// capacity argument, which throws.
        /// </summary>
        public List<GElement> GetRandomElements(Predicate<GElement> condition, int count)
        {
            List<GElement> elements = _coreLogic.getGElements(condition);
            count = Mathf.Min(count, elements.Count);
            if (count == 0)
            {
                return null;
            }

            // The seed is only the millisecond part of the clock, a value from 0 to 999.
            global::System.Random random = new global::System.Random(DateTime.Now.Millisecond);

            int N = elements.Count;
            int n = count;

            List<GElement> result = new List<GElement>(count);

            // Walks from the last element down. Each element is taken with chance n/N, where n is
            // the number of picks still needed and N is the number of elements not yet examined.
            // With 5 elements and count 2, element 4 is taken with chance 2/5. Once n equals N the
            // chance is 1, so the loop always ends with exactly count picks. Picks are stored in
            // reverse source order.
            while (n > 0)
            {
                if (random.NextDouble() < (float)n / N)
                {
                    result.Add(elements[N - 1]);

                    n--;
                }

                N--;
            }

            return result;
        }

        #endregion

        #region Game events behaviours

        /// <summary>
        /// initialFill is passed straight to the core loop, which builds the returned init package.
        /// </summary>
        public PackageInit Restart(bool initialFill)
        {
            PackageInit result = _coreLoop.restartGameLevel(initialFill);

            return result;
        }

        public List<TrafficInstruction> Fill()
        {
            List<TrafficInstruction> result = _coreLoop.fillGameField();

            return result;
        }

        public List<GElement> Shuffle()
        {
            List<GElement> result = _coreLoop.shufflingField();

            return result;
        }

        #endregion

        #region Input behaviours

        public TypeInputResult Input(PVector2[] coords)
        {
            TypeInputResult result = _coreLoop.input(coords);

            return result;
        }

        public TypeInput GetInputType()
        {
            TypeInput result = _coreLoop.typeInput;

            return result;
        }

        /// <summary>
        /// Maps the active power-up to an input mode (none is POWER_UP_SWAP); any power not listed here
        /// gives CoreInputType.None.
        /// </summary>
        public CoreInputType GetCoreInputType()
        {
            CoreInputType result = CoreInputType.None;

            // The mode is derived from the power-up model's active value, not from the core loop's
            // state.
            TypePower power = _powerUpModel.ActivePowerUp;
            switch (power)
            {
                case TypePower.POWER_UP_SWAP:
                {
                    result = CoreInputType.Swap;

                    break;
                }

                case TypePower.POWER_UP_NET:
                {
                    result = CoreInputType.NetPowerUp;

                    break;
                }

                case TypePower.POWER_UP_TRUMPET:
                {
                    result = CoreInputType.DreamTrumpetPowerUp;

                    break;
                }

                case TypePower.POWER_UP_SNOZZCUMBER:
                {
                    result = CoreInputType.SnozzcumberPowerUp;

                    break;
                }

                case TypePower.POWER_UP_FROBSCOTTLE:
                {
                    result = CoreInputType.FrobscottlePowerUp;

                    break;
                }

                case TypePower.POWER_UP_CASE:
                {
                    result = CoreInputType.CasePowerUp;

                    break;
                }
            }

            return result;
        }

        /// <summary>
        /// Two checks share this name: this one judges only a selection size and returns a bool,
        /// the coords overload returns a full TypeInputResult.
        /// </summary>
        public bool IsValidInput(int count)
        {
            bool result = _coreLoop.isValidInput(count);

            return result;
        }

        public TypeInputResult IsValidInput(PVector2[] coords)
        {
            TypeInputResult result = _coreLoop.isValidInput(coords);

            return result;
        }

        public bool IsInputable(PVector2 coord)
        {
            bool result = _coreLoop.isInputable(coord);

            return result;
        }

        #endregion

        #region Action behaviours

        public List<IPackage> ActionMatches()
        {
            List<IPackage> result = _coreLoop.activateMatches();

            return result;
        }

        public List<IPackage> ActionBoosters()
        {
            List<IPackage> result = _coreLoop.detonateBoosters();

            return result;
        }

        /// <summary>
        /// Wraps the single fireworks package in a new list. When the core loop has no fireworks
        /// step it returns null, not an empty list, so callers must check for null.
        /// </summary>
        public List<IPackage> ActionFireworks()
        {
            Package package = _coreLoop.fireworksStep();
            if (package == null)
            {
                return null;
            }

            List<IPackage> result = new List<IPackage>();
            result.Add(package);

            return result;
        }

        #endregion

        #region Steps behaviours

        public List<StepMatch> GetPossibleMatchSteps()
        {
            List<StepMatch> result = _coreLoop.findStepMatches();

            return result;
        }

        /// <summary>
        /// Flattens a package list in order. Items that are not Package, including null entries (as
        /// gives null for them), are copied unchanged. Each Package is replaced by itself followed
        /// by every package reachable through its units' chain links, as UnpackActionPackage orders
        /// them. A null list throws on Count.
        /// </summary>
        public List<IPackage> UnpackPackages(List<IPackage> packages)
        {
            List<IPackage> result = new List<IPackage>();

            int count = packages.Count;
            for (int i = 0; i < count; i++)
            {
                IPackage package = packages[i];
                Package actionPackage = package as Package;
                if (actionPackage == null) {
                    result.Add(package);

                    continue;
                }

                List<IPackage> array = UnpackActionPackage(actionPackage);
                if (array != null) {
                    result.AddRange(array);
                }
            }

            return result;
        }

        /// <summary>
        /// Breadth-first walk over chain links. Example: root A has units chaining to B and C, and
        /// B has a unit chaining to D; the result is A, B, C, D. The result is null only for a null
        /// root. Chain links must not form a cycle, or the queue never empties. A package reached
        /// through two chains is added twice.
        /// </summary>
        public List<IPackage> UnpackActionPackage(Package rootActionPackage)
        {
            if (rootActionPackage == null) {
                return null;
            }

            List<IPackage> result = null;

            Queue<Package> queue = new Queue<Package>();
            queue.Enqueue(rootActionPackage);

            while (queue.Count > 0) {
                Package actionPackage = queue.Dequeue();
                List<ActionUnit> packageUnits = actionPackage.packageUnits;
                
                int count = packageUnits.Count;
                for (int i = 0; i < count; i++) {
                    ActionUnit packageUnit = packageUnits[i];
                    if (packageUnit.chain == null) {
                        continue;
                    }

                    queue.Enqueue(packageUnit.chain);
                }

                if (result == null) {
                    result = new List<IPackage>();
                }

                result.Add(actionPackage);
            }

            return result;
        }

        /// <summary>
        /// Returns the same count as UnpackPackages(packages).Count, including one for each null or
        /// non-Package entry, without building any lists.
        /// </summary>
        public int GetUnpackedPackagesCount(List<IPackage> packages)
        {
            int result = 0;

            int count = packages.Count;
            for (int i = 0; i < count; i++)
            {
                IPackage package = packages[i];
                Package actionPackage = package as Package;
                if (actionPackage == null) {
                    result++;

                    continue;
                }

                result += GetUnpackedActionPackagesCount(actionPackage);
            }

            return result;
        }

        /// <summary>
        /// Same breadth-first walk as UnpackActionPackage, but counting dequeued packages. Unlike
        /// that method it has no null check, so the root must be non-null; the caller above only
        /// passes non-null packages.
        /// </summary>
        public int GetUnpackedActionPackagesCount(Package rootActionPackage)
        {
            int result = 0;

            Queue<Package> queue = new Queue<Package>();
            queue.Enqueue(rootActionPackage);
            
            while (queue.Count > 0) {
                Package actionPackage = queue.Dequeue();
                List<ActionUnit> packageUnits = actionPackage.packageUnits;
                
                int count = packageUnits.Count;
                for (int i = 0; i < count; i++) {
                    ActionUnit packageUnit = packageUnits[i];
                    if (packageUnit.chain == null) {
                        continue;
                    }

                    queue.Enqueue(packageUnit.chain);
                }

                result++;
            }

            return result;
        }

        #endregion

        #region PowerUps behaviours

        public TypeActivePowerUp ActivatePowerUp(TypePower powerType)
        {
            TypeActivePowerUp result = _coreLoop.activatePowerUp(powerType);

            return result;
        }

        public TypeActivePowerUp DeactivatePowerUp()
        {
            TypeActivePowerUp result = _coreLoop.deactivePowerUp();

            return result;
        }
        
        /// <summary>
        /// Passes the selected coordinates to the core loop and returns the affect it reports for
        /// the active power-up.
        /// </summary>
        public IPowerUpAffect GetPowerUpAffect(PVector2[] coords)
        {
            IPowerUpAffect result = _coreLoop.powerUpSelected(coords);

            return result;
        }

        #endregion

        #region Other mechanics behaviours

        /// <summary>
        /// Takes no amount, so how many extra moves are added is up to the core loop's
        /// addExtraValue.
        /// </summary>
        public void AddExtraMoves()
        {
            _coreLoop.addExtraValue();
        }

        #endregion

        #region Tutorial behaviours

        /// <summary>
        /// True only when the core loop permits tutorial mode and has at least one tutorial config;
        /// a null config array counts as none.
        /// </summary>
        public bool NeedTutorial()
        {
            SGTutorial[] steps = _coreLoop.getAllTutorialConfigs();
            bool isHasSteps = steps != null && steps.Length > 0;

            bool result = _coreLoop.isCanUseTutorialMode;
            result = result && isHasSteps;

            return result;
        }

        public void SetTutorialMode(bool isTutorialMode)
        {
            // The flag is set on the core logic, whereas all the step queries below go through the
            // core loop.
            _coreLogic.isTutorialMode = isTutorialMode;
        }

        public SGTutorial GetPreviousTutorialStep()
        {
            SGTutorial result = _coreLoop.getPrevTutorialConfig();

            return result;
        }

        public SGTutorial GetCurrentTutorialStep()
        {
            SGTutorial result = _coreLoop.getCurrentTutorialConfig();

            return result;
        }

        public SGTutorial GetNextTutorialStep()
        {
            SGTutorial result = _coreLoop.getNextTutorialConfig();

            return result;
        }

        public SGTutorial GetTutorialStep(int step)
        {
            SGTutorial result = _coreLoop.getTutorialConfigByStep(step);

            return result;
        }

        public SGTutorial[] GetTutorialSteps()
        {
            SGTutorial[] result = _coreLoop.getAllTutorialConfigs();

            return result;
        }

        /// <summary>
        /// Calls the core loop's nextTutorialConfig, a different core call from
        /// getNextTutorialConfig used by GetNextTutorialStep.
        /// </summary>
        public SGTutorial NextTutorialStep()
        {
            SGTutorial result = _coreLoop.nextTutorialConfig();

            return result;
        }

        public SGTutorial ChangeTutorialStep(int step)
        {
            SGTutorial result = _coreLoop.changeTutorialConfigByStep(step);

            return result;
        }

        #endregion

        #region Various behaviours

        /// <summary>
        /// True only when the unit exists, carries a substrate action, that action's typeModified
        /// is not NEGATIVE, and it names a substrate. Every other TypeModified value passes.
        /// </summary>
        public bool HasSubstrateAction(ActionUnit packageUnit)
        {
            if (packageUnit == null) {
                return false;
            }

            ActionUnitSub unitSub = packageUnit.actionSubstrate;
            if (unitSub == null) {
                return false;
            }

            TypeModified type = unitSub.typeModified;
            if (type == TypeModified.NEGATIVE) {
                return false;
            }

            GSubstrate substrate = unitSub.substrate;
            if (substrate == null) {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Any non-null unit counts as having an element action; nothing else on the unit is
        /// inspected.
        /// </summary>
        public bool HasElementAction(ActionUnit packageUnit)
        {
            if (packageUnit == null) {
                return false;
            }

            return true;
        }

        public bool HasImpactAction(ActionUnit packageUnit)
        {
            if (packageUnit == null) {
                return false;
            }

            bool result = packageUnit.hasImpactAction;

            return result;
        }

        public bool HasChainAction(ActionUnit packageUnit)
        {
            if (packageUnit == null) {
                return false;
            }

            bool result = packageUnit.chain != null;

            return result;
        }

        /// <summary>
        /// Any non-zero score counts, negative values included.
        /// </summary>
        public bool HasScoresAction(ActionUnit packageUnit)
        {
            if (packageUnit == null) {
                return false;
            }

            bool result = packageUnit.score != 0f;

            return result;
        }

        /// <summary>
        /// Package-level counterpart, testing the package's totalScore instead of a unit score.
        /// </summary>
        public bool HasScoresAction(Package package)
        {
            if (package == null) {
                return false;
            }

            bool result = package.totalScore != 0f;

            return result;
        }

        #endregion

        #endregion

        #region Non-public members

        /// <summary>
        /// Re-read from _coreModel on each access, so every public method above uses the model's
        /// current core logic.
        /// </summary>
        private m3core.v3.game.CoreLogic _coreLogic
        {
            get
            {
                return _coreModel.CoreLogic;
            }
        }

        /// <summary>
        /// Likewise re-read from _coreModel on each access; the target, input, action, power-up and
        /// tutorial calls all go through it.
        /// </summary>
        private m3core.v3.game.CoreLoop _coreLoop
        {
            get
            {
                return _coreModel.CoreLoop;
            }
        }

        #endregion
    }
}
