/*
 * Explores the moves of a match-three level depth first and records how each line of play ends.
 * Each GMemento on the path from the root holds a saved game state and its candidate steps.
 * stemGenerator restores the current one into the shared core and checks the level state. It then
 * either plays the next step through the loop (actionNext, then the cascade in actionChainReation)
 * or backtracks (actionBack), recycling discarded mementos through a pool. Every finished branch
 * adds a GStatistic and writes a text trace plus a JSON pack of board snapshots. confiurationCore
 * must run before loadLevelConfig, and sgConfig must be set before the search starts.
 */
using m3core.v3.api;
using m3core.v3.cmp;
using m3core.v3.game.cmp;
using m3core.v3.impl;
using m3core.v3.lt.view;
using m3core.v3.type;
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

namespace m3core.v3.game
{
    public class SeedGen
    {
        /// <summary>
        /// When true, every cascade phase is snapshotted into LTMementos and a JSON pack is written
        /// per branch; confiurationCore sets it to true.
        /// </summary>
        public bool createChainStates;
        /// <summary>
        /// Outcomes of the current level, one per recorded branch; each loadLevelConfig replaces it
        /// with a new list.
        /// </summary>
        public List<GStatistic> statistics;
        /// <summary>
        /// Mementos discarded by actionBack and reused by getMemento; it is kept across levels
        /// because loadLevelConfig only creates it when it is null.
        /// </summary>
        public Queue<GMemento> pool;
        /// <summary>
        /// Cascade snapshots keyed by the memento a step was played from. A later step from the
        /// same memento overwrites the entry, so along the current path each entry matches the step
        /// that leads to the next memento.
        /// </summary>
        public Dictionary<GMemento, List<LTMemento>> cacheChainReaction;

        public CoreLogic core;

        private CoreLoop loop;

        public SGConfigItem sgConfig;

        public CoreConfigurator configurator;
        /// <summary>
        /// Tip of the search path; following parent links from here reaches the root made by
        /// loadLevelConfig.
        /// </summary>
        private GMemento currentMemento;
        public BotConfiguration strategyOfBot;
        public int seedId = -1;

        public int numberPlague;
        public Dictionary<TypePower, int> numberPowers;
        /// <summary>
        /// Set when a cascade runs past 100 refill rounds or the board reaches NO_MORE_MOVES;
        /// stemGenerator then returns false and the search of this level stops.
        /// </summary>
        public bool isExecptionComplete;

        // DEBUG PARAMETERS
        private static int numberSeed = 1;
        /// <summary>
        /// numberSeed and numberLog are static and shared by every instance; they name the trace
        /// and state files, numberSeed per level and numberLog per recorded branch.
        /// </summary>
        private static int numberLog = 1;

        /// <summary>
        /// Resets the shared counters; numberSeed becomes 0, so the first loadLevelConfig writes
        /// its files under seed 1.
        /// </summary>
        public SeedGen()
        {
            configurator = new CoreConfigurator();
            numberSeed = 0;
            numberLog = 1;
            isExecptionComplete = false;
        }

        /// <summary>
        /// Reads sgConfig, which must already be assigned.
        /// </summary>
        public void createStategyOfBot()
        {
            this.strategyOfBot = new BotConfiguration(this.sgConfig.strategyOfBot);
        }

        /// <summary>
        /// Loads the core and loop from the config at path and must precede loadLevelConfig.
        /// Element caching in the core is switched off, and the chain-reaction cache is created
        /// here because createChainStates is set to true just before.
        /// </summary>
        public void confiurationCore(string path)
        {
            configurator.loadPointerToConfig(path);

            core = configurator.core;
            this.loop = configurator.loop;

            core.sCreateElements.isUsingCache = false;

            createChainStates = true;

            if (createChainStates)
            {
                cacheChainReaction = new Dictionary<GMemento, List<LTMemento>>();
            }
        }

        /// <summary>
        /// Prepares a new search. It clears the abort flag, advances numberSeed so this level's
        /// files get a new number and restarts the loop on the level. It then makes a root memento
        /// with no parent, which actionBack never pops.
        /// </summary>
        public void loadLevelConfig(LevelConfig levelConfig, int limitSteps = 5)
        {
            this.isExecptionComplete = false;

            // DEBUG PARAMETERS
            numberSeed++;
            numberLog = 1;

            this.configurator.loadLevelConfig(levelConfig, false);
            this.loop.restartGameLevel(true);
            // As the game does at the start of a level, a board with no move is shuffled first.
            if (this.loop.findStepMatches() == null)
                this.loop.shufflingField();

            this.statistics = new List<GStatistic>();

            if (this.pool == null)
                this.pool = new Queue<GMemento>();

            this.currentMemento = new GMemento(this, null, false);
            this.currentMemento.parent = null;
        }

        /// <summary>
        /// Runs the whole search synchronously until stemGenerator reports that it is finished.
        /// </summary>
        public void startStreamGenerator()
        {
            while (true)
            {
                if (!this.stemGenerator())
                    break;
            }
        }

        /// <summary>
        /// The same search spread over enumeration: each MoveNext runs one stemGenerator call, and
        /// callbackFin, when given, runs once after the search ends.
        /// </summary>
        public IEnumerator startCoroutineGenerator(Action callbackFin)
        {
            while (true)
            {
                if (!this.stemGenerator())
                {
                    break;
                }
                yield return null;
            }
            if (callbackFin != null)
                callbackFin();
        }

        /// <summary>
        /// One search step; it returns false when the search is over, after an abort or when
        /// backtracking reaches the root with no step left. The core is reset from currentMemento
        /// first, because after a backtrack it still holds a deeper state.
        /// </summary>
        public bool stemGenerator()
        {
            if (this.isExecptionComplete)
                return false;

            this.currentMemento.applyMemento(this.core);

            bool resultState = this.getStateMemento(this.currentMemento);
            if (resultState)
            {
                // With three steps, idxStep 0 to 2 are played and 3 means the memento is
                // exhausted, so the search backtracks.
                if (this.currentMemento.idxStep > currentMemento.steps.Length - 1)
                {
                    if (!this.actionBack())
                        return false;
                    return true;
                }
                else
                {
                    this.actionNext();
                }
            }
            else
            {
                if (!this.actionBack())
                    return false;
                return true;
            }

            return true;
        }

        /// <summary>
        /// Plays the selected step as a swap of posA and posB. An IDLING result or an aborted
        /// cascade makes no child, so currentMemento stays where it is. Otherwise a child is taken
        /// from the pool, filled from the core's new state and linked to its parent and step. It
        /// inherits addingExtraStep, so a branch gets the extra move at most once.
        /// </summary>
        private void actionNext()
        {
            SGStepMatch step = this.currentMemento.getStepMatchByIdx();

            TypeInputResult inputResult = this.loop.input(new PVector2[] { step.posA, step.posB });
            traceToFile("[ INPUT = " + inputResult + " (" + step.posA + " : " + step.posB + ") ]");
            if (inputResult == TypeInputResult.IDLING)
                return;

            actionChainReation();

            if (isExecptionComplete)
                return;

            GMemento memento = this.getMemento();
            // The last argument is true once the core limitation's getHowMuchTake reaches
            // sgConfig.limitation.
            memento.updateMemento(this, currentMemento.dynamic,  this.core.target.limitation.getHowMuchTake() >= this.sgConfig.limitation);
            memento.parentStep = step;
            memento.parent = currentMemento;
            memento.addingExtraStep = currentMemento.addingExtraStep;
            this.currentMemento = memento;
        }

        /// <summary>
        /// A pooled memento keeps its old contents, so callers must refill it through updateMemento
        /// and set its links.
        /// </summary>
        private GMemento getMemento()
        {
            if (this.pool.Count > 0)
                return this.pool.Dequeue();

            return new GMemento();
        }

        /// <summary>
        /// Pops mementos off the path until one with an untried step remains and returns true
        /// there; each popped memento is unlinked, loses its cache entry and goes back to the pool.
        /// Reaching the root returns false with currentMemento at the root. Example: path R, M1,
        /// M2, with M1 exhausted and R not, pops M2, then M1, and stops at R.
        /// </summary>
        private bool actionBack()
        {
            GMemento memento = null;
            while (true)
            {
                if (this.currentMemento.parent == null)
                    return false;

                memento = this.currentMemento;
                this.currentMemento = memento.parent;
                memento.parent = null;
                this.cacheChainReaction.Remove(memento);
                this.pool.Enqueue(memento);
                memento = null;

                if (this.currentMemento.idxStep <= currentMemento.steps.Length - 1)
                    return true;
            }
        }

        // CHAIN REACTION

        private void actionChainReation()
        {
            // Resolves the cascade after a move: matches are removed and the field refilled until
            // no match remains; if no step is then possible, the field is shuffled and the whole
            // cycle repeats. Snapshots of each phase go into this list, which stays null when
            // createChainStates is false.
            List<LTMemento> chainReatcion = null;
            if (this.createChainStates)
                chainReatcion = new List<LTMemento>();

            traceToFile("[ BEGIN CHAIN REACTION ]");
            while (true)
            {
                List<IPackage> resultSearch = this.loop.activateMatches();
                this.createLTMemento(TypeLTMemento.ACTIVE_MATCH, chainReatcion);
                traceToFile(this.currentMemento.getFieldInCore(this.core) + "\n[ REMOVE MATCHES ]\n");
                // Refill rounds are capped at 100; past that the branch is recorded as N and the
                // whole search is aborted through isExecptionComplete.
                int repeat = 0;
                while (resultSearch != null)
                {
                    ++repeat;
                    if (repeat > 100)
                    {
                        traceToFile("[ BREACK CHAIN REACTION ]");

                        this.grabAndSaveStatistic(this.currentMemento, TypeSid.N);

                        this.isExecptionComplete = true;
                        return;
                    }

                    this.loop.fillGameField();
                    this.createLTMemento(TypeLTMemento.FILLING, chainReatcion);
                    traceToFile(this.currentMemento.getFieldInCore(this.core) + "\n[ FILLING FIELD ]\n");

                    resultSearch = this.loop.activateMatches();
                    this.createLTMemento(TypeLTMemento.ACTIVE_MATCH, chainReatcion);
                    traceToFile(this.currentMemento.getFieldInCore(this.core) + "\n[ REMOVE MATCHES ]\n");
                }

                // A playable step ends the cascade; otherwise the field is shuffled, and a
                // NO_MORE_MOVES state after the shuffle records N and aborts the search.
                List<StepMatch> result = this.loop.findStepMatches();
                if (result != null)
                    break;

                this.loop.shufflingField();
                if (this.loop.isLevelComplete == LevelState.NO_MORE_MOVES)
                {
                    this.grabAndSaveStatistic(this.currentMemento, TypeSid.N);
                    this.isExecptionComplete = true;
                    return;
                }

                this.createLTMemento(TypeLTMemento.SHUFFLING, chainReatcion);
            }

            traceToFile("[ END CHAIN REACTION ]");

            // currentMemento is still the memento the move was played from, since actionNext
            // creates the child only after this method returns.
            if (this.cacheChainReaction.ContainsKey(this.currentMemento))
            {
                this.cacheChainReaction[this.currentMemento] = chainReatcion;
            }
            else
            {
                this.cacheChainReaction.Add(this.currentMemento, chainReatcion);
            }
        }

        /// <summary>
        /// Appends a snapshot of the core's field and target tagged with the phase; it returns
        /// early when snapshots are off, where the list is null.
        /// </summary>
        private void createLTMemento(TypeLTMemento type, List<LTMemento> chainReaction)
        {
            if (!this.createChainStates)
                return;

            LTMemento s = new LTMemento();
            s.type = type;
            s.copyField(this.core);
            s.copyTarget(this.core);
            chainReaction.Add(s);
        }

        // END CHAIN REACTION

        private bool getStateMemento(GMemento memento)
        {
            // Classifies the restored core's level state; false means the branch is finished and
            // recorded, true means the search goes on. Completion gives A, or B if the extra move
            // was used. On failure, a branch without the extra move gets it when
            // sgConfig.hasExtraStep is set. The extra value is added to both the memento's target
            // and the live core, so later restores keep it; otherwise failure is recorded as C.
            // Any other state continues.
            TypeSid type;

            switch (this.loop.isLevelComplete)
            {
                case LevelState.COMPLETE:
                case LevelState.FIREWORK:
                    type = TypeSid.A;
                    if (memento.addingExtraStep)
                        type = TypeSid.B;

                    this.grabAndSaveStatistic(memento, type);
                    return false;

                case LevelState.FAIL:

                    if (memento.addingExtraStep)
                    {
                        this.grabAndSaveStatistic(memento, TypeSid.C);
                        return false;
                    }

                    if (!memento.addingExtraStep && this.sgConfig.hasExtraStep)
                    {
                        memento.addingExtraStep = true;
                        memento.target.addExtraValue();
                        this.core.target.addExtraValue();
                    }
                    else
                    {
                        this.grabAndSaveStatistic(memento, TypeSid.C);
                        return false;
                    }

                    break;
            }

            return true;
        }

        /// <summary>
        /// Records the outcome with the memento's dynamic and writes the branch trace and JSON pack
        /// under the current numberLog. It then advances numberLog, so later traces go to a new
        /// file.
        /// </summary>
        private void grabAndSaveStatistic(GMemento memento, TypeSid type)
        {
            GStatistic statistic = new GStatistic();
            statistic.type = type;
            statistic.dynamic = memento.dynamic;
            this.statistics.Add(statistic);

            traceToFile(this.grabLogBranch(memento));

            ++numberLog;
        }

        /// <summary>
        /// Builds the branch text by walking from the final memento to the root and prepending each
        /// block, so the log reads from the first move onward. Each block shows the parent's
        /// counter, steps, target and field, the step taken, and the resulting target and field.
        /// The JSON pack is written first.
        /// </summary>
        private String grabLogBranch(GMemento memento)
        {
            String LINE = "|---------------------------------------|\n";
            String log = " \n " + LINE;
            
            this.createStatesLog(memento);

            while (memento.parent != null)
            {
                GMemento temp = memento.parent;
                String t = "Step [ " + temp.target.limitation.howMuchTake + " ] : \n";
                t += temp.getStepsInfog() + "\n";
                t += "Action Step -> " + memento.parentStep.getInfo() + "\n";
                t += temp.getTargetStr() + "\n";
                t += temp.getFieldStr(this.core) + "\n";

                t += "Result \n\n";
                t += memento.getTargetStr() + "\n";
                t += memento.getFieldStr(this.core) + "\n";

                log = t + LINE + "\n" + log;
                memento = temp;
            }
            log = "[ Branch [ " + numberLog + " ] ] \n " + log;
            return log;
        }

        /// <summary>
        /// Appends a line to trace_log_&lt;numberSeed&gt;[&lt;numberLog&gt;].txt in the working
        /// directory, opening and closing the file on each call.
        /// </summary>
        public static void traceToFile(string log)
        {
            using (StreamWriter w = File.AppendText("trace_log_" + numberSeed + "[" + numberLog + "].txt"))
            {
                w.WriteLine(log);
            }
        }

        /// <summary>
        /// Writes the branch as a JSON pack of board states ordered from the root. Walking up from
        /// the leaf, each state gets its candidate steps as SELECT_1 and the step played out of it
        /// as SELECT_2; AddFirst reverses the walk. The root state also carries the field size and
        /// move mask. In the pack each state is followed by its cached cascade snapshots. If the
        /// memento passed in is the root, an empty pack is written.
        /// </summary>
        private void createStatesLog(GMemento memento)
        {
            if (!this.createChainStates)
                return;


            LinkedList<LTMemento> chainReaction = new LinkedList<LTMemento>();
            Dictionary<LTMemento, List<LTMemento>> cache = new Dictionary<LTMemento, List<LTMemento>>();

            SGStepMatch currentStep = null;
            // For R, M1, M2 the first pass adds M2 with no SELECT_2. The second pass adds M1 with
            // the step into M2, then R with the step into M1, giving R, M1, M2.
            while (memento.parent != null)
            {
                GMemento temp = memento.parent;

                LTMemento selfState = new LTMemento();
                selfState.copyField(memento);
                selfState.copyTarget(memento.target);
                selfState.createSelectFromSGSteps(memento.steps, TypeSelect.SELECT_1);
                selfState.createSelectFromSGStep(currentStep, TypeSelect.SELECT_2);

                if (this.cacheChainReaction.ContainsKey(memento))
                {
                    cache.Add(selfState, this.cacheChainReaction[memento]);
                }

                chainReaction.AddFirst(selfState);

                if (temp.parent == null)
                {
                    currentStep = memento.parentStep;
                    LTMemento startState = new LTMemento();
                    startState.copyField(temp);
                    startState.copyTarget(temp.target);
                    startState.createSelectFromSGSteps(temp.steps, TypeSelect.SELECT_1);
                    startState.createSelectFromSGStep(currentStep, TypeSelect.SELECT_2);
                    startState.sizeField = new PVector2(this.core.field.size);
                    startState.copyTileConfig(this.core.levelConfig.maskMoveField);
                    chainReaction.AddFirst(startState);

                    if (this.cacheChainReaction.ContainsKey(temp))
                    {
                        cache.Add(startState, this.cacheChainReaction[temp]);
                    }
                }

                currentStep = memento.parentStep;
                memento = temp;
            }

            LTMementoPack pack = new LTMementoPack();
            foreach (LTMemento state in chainReaction)
            {
                pack.list.Add(state);

                if (cache.ContainsKey(state))
                {
                    foreach (LTMemento state2 in cache[state])
                    {
                        pack.list.Add(state2);
                    }
                }
            }
            cache = null;


            this.saveStatesPack(pack);

            pack = null;
        }

        /// <summary>
        /// Writes the pack as JSON to states/&lt;numberSeed&gt;/&lt;numberLog&gt;.txt relative to
        /// the working directory, creating the folders when absent.
        /// </summary>
        private void saveStatesPack(LTMementoPack pack)
        {
            if (!Directory.Exists("states"))
            {
                Directory.CreateDirectory("states");
            }

            if (!Directory.Exists("states/" + numberSeed))
            {
                Directory.CreateDirectory("states/" + numberSeed);
            }

            File.WriteAllText("states/" + numberSeed + "/" + numberLog + ".txt", JsonConvert.SerializeObject(pack));
        }
    }
}
