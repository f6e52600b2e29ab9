/*
 * Wraps a CoreLogic instance for the game layer and adds three helpers: a step-history tracker and
 * a loader for level data from Unity resources. CoreLoop forwards input, power-up, tutorial and
 * level calls to the core. It also keeps the packages returned by action calls so that, when
 * element caching is on, the ids of deleted elements and substrates can be released from the cache
 * at the start of the next action. GameTraking needs findAllStepMatch to run before
 * createNewState, because each new state is checked against the step matches cached by that call
 * and the cache is dropped afterwards. LoaderLevelDataFromResource reads level, target and seed
 * JSON by numbered resource paths.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using m3core.v3;
using m3core.v3.type;
using m3core.v3.api;
using m3core.v3.cmp;
using m3core.v3.impl;
using m3core.v3.service;
namespace m3core.v3.game 
{
    /// <summary>
    /// Keeps no game state of its own besides the recorded package batches. Every query and action
    /// goes through the CoreLogic passed to the constructor.
    /// </summary>
    public class CoreLoop
    {
        CoreLogic core;
        /// <summary>
        /// Batches of packages from recent activateMatches, fireworksStep and detonateBoosters
        /// calls. They wait here until removeNotUsesElements releases their deleted ids and clears
        /// the list.
        /// </summary>
        List<List<IPackage>> lastUsesPacakges;
        public CoreLoop (CoreLogic core) {
            this.core = core;
            lastUsesPacakges = new List<List<IPackage>>();
        }
        PowerUpManager powerUpManager { get { return core.powerUpManager;  } }
        public TypeInput typeInput { get { return core.typeInput; } }
        public ITarget target { get { return core.target; } }
        public LevelState isLevelComplete { get { return core.levelState; } }
        public bool isTutorialMode { get { return core.isTutorialMode; } }
        public bool isCanUseTutorialMode { get { return core.isCanUseTutorialMode; } set { core.isCanUseTutorialMode = value; } }
        public bool isHaveTutorialConfig { get { return core.isHaveTutorialConfig; } }
        /// <summary>
        /// Reads and writes a static field on GameInputSwap, so the setting is shared by every
        /// CoreLoop rather than kept per instance.
        /// </summary>
        public bool isDebugSwap { get { return impl.GameInputSwap.debugSwap; } set { impl.GameInputSwap.debugSwap = value; } }
        /// <summary>
        /// Returns DIR_NON when either position has no tile or the two tiles are not linked.
        /// Otherwise it returns the direction stored on tileA's link to tileB.
        /// </summary>
        public Direction getRelativeDirection (PVector2 posA, PVector2 posB) {
            ITile tileA = core.field.getTile(posA);
            ITile tileB = core.field.getTile(posB);
            if (tileA == null || tileB == null)
                return Direction.DIR_NON;
            ITileLink<ITile> link = tileA.findLinkByTile(tileB);
            if (link == null)
                return Direction.DIR_NON;
            return link.direction;
        }
        /// <summary>
        /// Returns null when either argument is null; otherwise it returns posB minus posA, with
        /// posA as the origin.
        /// </summary>
        public PVector2 getRelativeOffset (PVector2 posA, PVector2 posB) {
            if (posA == null || posB == null)
                return null;
            return posB - posA;
        }
        /// <summary>
        /// Checks only the number of positions the current input type needs: three for
        /// SELECT_ITEM_3, two for SWAP and one for TAP. Any other input type rejects every count.
        /// </summary>
        public bool isValidInput (int numberElements) {
            switch (typeInput) {
                case TypeInput.SELECT_ITEM_3:
                    return numberElements == 3;
                case TypeInput.SWAP:
                    return numberElements == 2;
                case TypeInput.TAP:
                    return numberElements == 1;
                default:
                    return false;
            }
        }
        /// <summary>
        /// Moves the core's tutorial cursor forward first, then reads the config at the new
        /// position.
        /// </summary>
        public game.cmp.SGTutorial nextTutorialConfig () {
            core.nextTutorialConfig();
            return getCurrentTutorialConfig();
        }
        public game.cmp.SGTutorial prevTutorialConfig () {
            core.prevTutorialConfig();
            return getCurrentTutorialConfig();
        }
        public game.cmp.SGTutorial getPrevTutorialConfig () {
            return core.getPrevTutorialConfig();
        }
        public game.cmp.SGTutorial getNextTutorialConfig () {
            return core.getNextTutorialConfig();
        }
        public game.cmp.SGTutorial getCurrentTutorialConfig () {
            return core.getCurrentTutorialConfig();
        }
        public game.cmp.SGTutorial getTutorialConfigByStep (int step) {
            return core.getTutorialConfigByStep(step);
        }
        public game.cmp.SGTutorial changeTutorialConfigByStep (int step) {
            return core.changeTutorialConfigByStep(step);
        }
        public game.cmp.SGTutorial[] getAllTutorialConfigs () {
            return core.getAllTutorialConfigs();
        }
        /// <summary>
        /// Both overloads pass straight through to the core's input count, for the current input
        /// type or for the one given.
        /// </summary>
        public int getInputValid () {
            return core.getInputCount();
        }
        public int getInputValid (TypeInput typeInput) {
            return core.getInputCount(typeInput);
        }
        /// <summary>
        /// An active power-up takes precedence, so its own validation replaces the core's current
        /// input rule.
        /// </summary>
        public TypeInputResult isValidInput (params PVector2[] position) {
            if (powerUpManager.activePowerUp != null)
                return powerUpManager.activePowerUp.valid(position);
            return core.currentInput.valid(position);
        }
        public void addExtraValue () {
            target.addExtraValue();
            target.checkTarget();
            core.updateCurrentStateLevel();
        }
        /// <summary>
        /// In tutorial mode the core's inputable rule applies even while a power-up is active, so
        /// the tutorial controls which cells accept input.
        /// </summary>
        public bool isInputable (PVector2 position) {
            if (powerUpManager.activePowerUp != null) {
                if (isTutorialMode)
                    return core.isInputable(position);
                return powerUpManager.activePowerUp.isInputable(position);
            }
            return core.isInputable(position);
        }
        /// <summary>
        /// Releases cached ids from the previous action and opens a new remove iteration before any
        /// input is handled. With a power-up active, element marks on the field are reset before
        /// the power-up receives the positions.
        /// </summary>
        public TypeInputResult input (params PVector2[] position) {
            removeNotUsesElements();
            core.beginNewRemoveIteration();
            if (powerUpManager.activePowerUp != null) {
                core.resetElementsMarksInField();
                return powerUpManager.activePowerUp.input(position);
            }
            return core.currentInput.input(position);
        }
        public TypeActivePowerUp activatePowerUp (TypePower powerUp) {
            return core.activatePowerUp(powerUp);
        }
        public IPowerUpAffect powerUpSelected (params PVector2[] position) {
            return core.powerUpSelected(position);
        }
        public TypeActivePowerUp deactivePowerUp () {
            return core.deactivePowerUp();
        }
        public void loadLevelConfig (LevelConfig levelConfig) {
            core.loadLevelConfig(levelConfig);
        }
        public void loadTutorialConfig (List<game.cmp.SGTutorialConfig> tutorialConfig) {
            core.loadTutorialConfig(tutorialConfig);
        }
        public LevelDescription getLevelDescription () {
            return core.levelConfig.getLevelDescription();
        }
        public int getCurrentSeedID () {
            return core.levelConfig.seedConfig.id;
        }
        public PackageInit restartGameLevel (bool fillingField = true) {
            return core.restartGameLevel(fillingField);
        }
        /// <summary>
        /// A null result is not recorded. Non-null results are recorded only when the element cache
        /// is in use, so the next action can release their deleted ids.
        /// </summary>
        public List<IPackage> activateMatches () {
            removeNotUsesElements();
            List<IPackage> packages = core.action();
            if (packages != null && core.sCreateElements.isUsingCache)
                lastUsesPacakges.Add(packages);
            return packages;
        }
        public List<TrafficInstruction> fillGameField () {
            return core.fillGameField();
        }
        public List<StepMatch> findStepMatches () {
            return core.findStepMatches();
        }
        public List<game.api.GElement> shufflingField () {
            return core.shufflingField();
        }
        /// <summary>
        /// The single firework package is wrapped in a one-item batch so it is released the same
        /// way as multi-package results.
        /// </summary>
        public Package fireworksStep () {
            removeNotUsesElements();
            core.beginNewRemoveIteration();
            Package package = core.sFireworksSteps.actionFireworkStep();
            if (package != null) {
                lastUsesPacakges.Add(new List<IPackage>() { package });
            }
            return package;
        }
        /// <summary>
        /// Unlike activateMatches, this records non-null results whatever the cache flag is. The
        /// list is cleared by removeNotUsesElements only when the cache is in use.
        /// </summary>
        public List<IPackage> detonateBoosters () {
            removeNotUsesElements();
            List<IPackage> packages = core.detonateBoosters();
            if (packages != null) {
                lastUsesPacakges.Add(packages);
            }
            return packages;
        }
        /// <summary>
        /// Does nothing when caching is off. Otherwise it walks every recorded batch, releases ids
        /// for each package, and then empties the list so no batch is released twice.
        /// </summary>
        private void removeNotUsesElements () {
            if (!core.sCreateElements.isUsingCache)
                return;
            if (lastUsesPacakges.Count > 0) {
                for (int i = 0; i < lastUsesPacakges.Count; i++) {
                    if (lastUsesPacakges[i] != null) {
                        for (int j = 0; j < lastUsesPacakges[i].Count; j++) {
                            if (!removePackage(lastUsesPacakges[i][j])) {
                                lastUsesPacakges[i][j] = null;
                            }
                        }
                    }
                }
                lastUsesPacakges.Clear();
            }
        }
        /// <summary>
        /// Returns false only for a null package. Any non-null value is cast to Package, so another
        /// IPackage implementation would throw InvalidCastException.
        /// </summary>
        private bool removePackage (IPackage iPackage) {
            if (iPackage == null) {
                return false;
            }
            Package package = (Package)iPackage;
            for (int i = 0; i < package.packageUnits.Count; i++) {
                ActionUnit unit = package.packageUnits[i];
                // Chained packages are released recursively, depth first, before this unit's own
                // deletions.
                if (unit.chain != null) {
                    removePackage(unit.chain);
                }
                if (unit.typeModified == TypeModified.DELETE) {
                    core.sCreateElements.removeElementCacheById(unit.element.id);
                }
                // Substrate ids are released only when the substrate action itself is a DELETE,
                // whatever the unit's own element modification is.
                if (unit.actionSubstrate != null && unit.actionSubstrate.typeModified == TypeModified.DELETE) {
                    core.sCreateElements.removeSubstrateCacheById(unit.actionSubstrate.substrate.id);
                }
                if (unit.impactItems != null) {
                    for (int j = 0; j < unit.impactItems.Count; j++) {
                        ActionUnit item = unit.impactItems[j];
                        if (item.typeModified == TypeModified.DELETE) {
                            core.sCreateElements.removeElementCacheById(item.element.id);
                        }
                    }
                }
            }
            return true;
        }
    }
    /// <summary>
    /// Serializable so that a level's step record can be stored with Unity serialization.
    /// </summary>
    [Serializable]
    public class GameHistory {
        public int levelId;
        public int seedId;
        public float progress;
        public LevelState levelState;
        public game.cmp.GameDataOfStep dataOfSteps;
        public List<game.cmp.GameHistoryState> states;
        public GameHistory () {
            dataOfSteps = new game.cmp.GameDataOfStep();
            states = new List<game.cmp.GameHistoryState>();
        }
        /// <summary>
        /// Clears the ids and the state list only. Progress, levelState and the dataOfSteps
        /// counters keep their values across resets.
        /// </summary>
        public void reset () {
            levelId = 0;
            seedId = 0;
            states.Clear();
        }
        /// <summary>
        /// Returns the most recently added state, or null when none has been recorded yet.
        /// </summary>
        public game.cmp.GameHistoryState getLastState () {
            if (states.Count > 0)
                return states[states.Count - 1];
            return null;
        }
    }
    /// <summary>
    /// history stays null until createNewHistory is called; addColorsToCurrectState and
    /// createNewState read it without a null check.
    /// </summary>
    public class GameTraking {
        public GameHistory history;
        /// <summary>
        /// Available step matches found by findAllStepMatch. createNewState uses them once and then
        /// sets the field to null.
        /// </summary>
        game.cmp.StepMatchInfo[] cacheCurrectSteps;
        public GameTraking () {
            
        }
        /// <summary>
        /// Reuses the existing GameHistory object when there is one, clearing it through reset
        /// rather than replacing it.
        /// </summary>
        public void createNewHistory (int levelId, int seedId) {
            if (history == null)
                history = new GameHistory();
            history.reset();
            history.levelId = levelId;
            history.seedId = seedId;
        }
        /// <summary>
        /// Stores a snapshot of the field's colors on the last state and does nothing while there
        /// are no states.
        /// </summary>
        public void addColorsToCurrectState (CoreLogic core) {
            game.cmp.GameHistoryState lastState = history.getLastState();
            if (lastState == null)
                return;
            lastState.colors = core.field.getColorsState();
        }
        /// <summary>
        /// Builds one history state from the step arguments. For a step that is not a power-up, the
        /// first two non-null points are cloned and lengthPoints counts them. The step is
        /// classified only for a two-point step when matches were cached beforehand.
        /// </summary>
        public void createNewState (game.cmp.GHArgs args, CoreLogic core) {
            game.cmp.GameHistoryState state = new game.cmp.GameHistoryState();
            state.numberStep = args.numberStep;
            state.directionStep = args.direction;
            state.typeMatch = args.typeMatch;
            int lengthPoints = 0;
            if (args != null && state.typeMatch != TypeActionPackage.POWER_UP && args.poitnts.Length > 0) {
                if (args.poitnts.Length > 0 && args.poitnts[0] != null) {
                    ++lengthPoints;
                    state.stepPointA = args.poitnts[0].Clone();
                }
                if (args.poitnts.Length > 1 && args.poitnts[1] != null) {
                    ++lengthPoints;
                    state.stepPointB = args.poitnts[1].Clone();
                }
            }
            // Takes the first cached match whose direction equals the step direction or its
            // reverse as given by the field, and whose active points fit the two cells. For
            // example, a swap made in the reverse direction of a listed match still finds it.
            if (cacheCurrectSteps != null && lengthPoints == 2) {
                game.cmp.StepMatchInfo correctStep = null;
                for (int i = 0; i < cacheCurrectSteps.Length; i++) {
                    game.cmp.StepMatchInfo stepInfo = cacheCurrectSteps[i];
                    if (stepInfo.stepMatch.actionDirection == args.direction || stepInfo.stepMatch.actionDirection == core.field.reverDirectionForRectField(args.direction)) {
                        if (stepInfo.isActivePoint(state.stepPointA, state.stepPointB, core.field)) {
                            correctStep = stepInfo;
                            break;
                        }
                    }
                }
                if (correctStep != null) {
                    history.dataOfSteps.setStepMatch(correctStep);
                    bool isEmptyMatch = false;
                    // A chosen match that leaves the target unchanged counts as an empty match
                    // when some other available match would have changed the target. It counts as
                    // a compelled empty match when no alternative could change it.
                    if (!correctStep.isChangeTarget) {
                        for (int i = 0; i < cacheCurrectSteps.Length; i++) {
                            if (cacheCurrectSteps[i] == correctStep)
                                continue;
                            if (cacheCurrectSteps[i].isChangeTarget) {
                                isEmptyMatch = true;
                                break;
                            }
                        }
                        if (isEmptyMatch) {
                            ++history.dataOfSteps.numberMatchEmpty;
                        } else {
                            ++history.dataOfSteps.numberCompelledMatchEmpty;
                        }
                    }
                }
            }
            // Power-up steps are counted here whatever happened during classification.
            if (state.typeMatch == TypeActionPackage.POWER_UP)
                ++history.dataOfSteps.numberPowerUp;
            history.states.Add(state);
            // Clearing the cache means that a later state gets no classification unless
            // findAllStepMatch runs again first.
            cacheCurrectSteps = null;
        }
        /// <summary>
        /// Returns false when the search yields null, and in that case the previous cache is left
        /// in place. Otherwise each non-null match still left in the list heads a group, and
        /// searchAndRemoveDuplicate nulls the entries it takes in. Those entries therefore never
        /// head a group of their own.
        /// </summary>
        public bool findAllStepMatch (CoreLogic core) {
            List<StepMatch> steps = core.sSearchSteps.findAllStepMatch(false, TypePriority.ALL);
            if (steps == null)
                return false;
            List<StepMatch> stepsClear = new List<StepMatch>();
            for (int i = 0; i < steps.Count; i++) {
                if (steps[i] != null)
                    searchAndRemoveDuplicate(steps[i], steps, stepsClear);
            }
            cacheCurrectSteps = createStepMatchData(core, stepsClear);
            return true;
        }
        private game.cmp.StepMatchInfo[] createStepMatchData (CoreLogic core, List<StepMatch> steps) {
            game.cmp.StepMatchInfo[] infos = new game.cmp.StepMatchInfo[steps.Count];
            for (int i = 0; i < steps.Count; i++) {
                infos[i] = new game.cmp.StepMatchInfo(steps[i], core);
            }
            return infos;
        }
        /// <summary>
        /// Adds the head, then scans the whole list. When either match is a combo, the other match
        /// is moved into the result unconditionally. A child whose cells all lie within the head's
        /// cells is kept only for the first time its direction appears. For example, with a head in
        /// direction d1 and children in d1, d2 and d2, only the first d2 child is added, and all
        /// three are nulled.
        /// </summary>
        private void searchAndRemoveDuplicate (StepMatch stepMatch, List<StepMatch> steps, List<StepMatch> result) {
            List<Direction> allDirection = new List<Direction>();
            allDirection.Add(stepMatch.actionDirection);
            result.Add(stepMatch);
            for (int j = 0; j < steps.Count; j++) {
                if (steps[j] == null)
                    continue;
                if (stepMatch.isCombo || steps[j].isCombo) {
                    result.Add(steps[j]);
                    steps[j] = null;
                    continue;
                }
                if (isСhildStepmatch(stepMatch, steps[j])) {
                    if (isHaveDirection(steps[j].actionDirection, allDirection)) {
                        steps[j] = null;
                        continue;
                    }
                    allDirection.Add(steps[j].actionDirection);
                    result.Add(steps[j]);
                    steps[j] = null;
                }
            }
        }
        /// <summary>
        /// The same object is never its own child. A child with no elements counts as a child of
        /// any parent, because the loop never finds a missing position.
        /// </summary>
        private bool isСhildStepmatch (StepMatch parent, StepMatch child) {
            if (parent == child)
                return false;
            for (int i = 0; i < child.elements.Count; i++) {
                if (!isHavePosition(child.elements[i].parent.position, parent))
                    return false;
            }
            return true;
        }
        private bool isHaveDirection (Direction dir, List<Direction> listDir) {
            for (int i = 0; i < listDir.Count; i++) {
                if (dir == listDir[i]) {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Compares positions with Equals, so cells are matched by value rather than by reference.
        /// </summary>
        private bool isHavePosition (PVector2 pos, StepMatch step) {
            for (int i = 0; i < step.elements.Count; i++) {
                if (pos.Equals(step.elements[i].parent.position))
                    return true;
            }
            return false;
        }
    }
    /// <summary>
    /// Level data is stored per level number under GameData. For level 5, for example, the paths
    /// are GameData/lv5/config and GameData/lv5/target, and seed 2 is at GameData/lv5/seeds/2.
    /// </summary>
    public class LoaderLevelDataFromResource {
        private const string LEVEL_DB_HOME = "GameData/lv{0}/config";
        private const string LEVEL_DB_HOME_TR = "GameData/lv{0}/target";
        private const string LEVEL_DB_HOME_SEED = "GameData/lv{0}/seeds/{1}";
        public LoaderLevelDataFromResource () {
            
        }
        /// <summary>
        /// Returns null when the target asset is missing. Otherwise the JSON is deserialized with
        /// Newtonsoft.Json into the impl Target type.
        /// </summary>
        public static Target LoadTarget (int numberLevel) {
            string jsonConfigLevel = LoadFromResource(string.Format(LEVEL_DB_HOME_TR, numberLevel));
            if (jsonConfigLevel == null)
                return null;
            Target target = Newtonsoft.Json.JsonConvert.DeserializeObject<m3core.v3.impl.Target>(jsonConfigLevel);
            return target;
        }
        /// <summary>
        /// Returns null only when the level config itself is missing. When no seed can be found,
        /// the seedConfig that came from the config JSON is kept.
        /// </summary>
        public static LevelConfig LoadLevel (int numberLevel, int numberSeed) {
            LevelConfig levelConfig = LoadLevel(numberLevel);
            if (levelConfig == null)
                return null;
            SeedConfig seedConfig = LoadSeed(numberLevel, numberSeed);
            if (seedConfig != null)
                levelConfig.seedConfig = seedConfig;
            return levelConfig;
        }
        /// <summary>
        /// The level number is set on the config after deserializing, so it always matches the path
        /// it was loaded from.
        /// </summary>
        private static LevelConfig LoadLevel (int numberLevel) {
            string jsonConfigLevel = LoadFromResource(string.Format(LEVEL_DB_HOME, numberLevel));
            if (jsonConfigLevel == null)
                return null;
            LevelConfig levelConfig = LevelConfig.deserializeLevelConfig(jsonConfigLevel);
            levelConfig.numberLevel = numberLevel;
            return levelConfig;
        }
        /// <summary>
        /// Tries the exact seed file first. If it is missing, the number wraps over the count of
        /// consecutive seeds, with zero mapped to 1. With seeds 1 to 3, a request for 7 gives 7 % 3
        /// = 1, 6 gives 0 and becomes 1, and 5 gives 2.
        /// </summary>
        private static SeedConfig LoadSeed (int numberLevel, int numberSeed) {
            string jsonSeed = TryLoadSeed(numberLevel, numberSeed);
            if (jsonSeed != null)
                return SeedConfig.deserializeSIDConfig(jsonSeed);
            int seeds = CalculationSeeds(numberLevel);
            if (seeds == 0)
                return null;
            numberSeed %= seeds;
            numberSeed = numberSeed == 0 ? 1 : numberSeed;
            return SeedConfig.deserializeSIDConfig(TryLoadSeed(numberLevel, numberSeed));
        }
        /// <summary>
        /// Resources.Load takes a path relative to a Resources folder, without a file extension.
        /// This method returns null when no TextAsset exists at that path.
        /// </summary>
        private static string LoadFromResource (string path) {
            TextAsset textAsset = (TextAsset)Resources.Load(path, typeof(TextAsset));
            if (textAsset == null)
                return null;
            return textAsset.text;
        }
        private static string TryLoadSeed (int numberLevel, int numberSeed) {
            return LoadFromResource(string.Format(LEVEL_DB_HOME_SEED, numberLevel, numberSeed));
        }
        private static bool IsHomeSeedExist (int numberLevel, int numberSeed) {
            return LoadFromResource(string.Format(LEVEL_DB_HOME_SEED, numberLevel, numberSeed)) != null;
        }
        /// <summary>
        /// Probes seeds 1, 2, 3 and so on, stopping at the first missing number. Seeds after a gap
        /// are therefore not counted, and each probe loads the whole asset.
        /// </summary>
        private static int CalculationSeeds (int numberLevel) {
            int seeds = 1;
            int length = 0;
            while (IsHomeSeedExist(numberLevel, seeds)) {
                ++seeds;
                ++length;
            }
            return length;
        }
    }
}
