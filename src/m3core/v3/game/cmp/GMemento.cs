/*
 * Captures the match core's state and the moves available in it, and can later write that state
 * back into a core. The state covers a target clone, a per-box field copy, colouring and tuning
 * data, deletion shapes, the spore count and a growing progress list. The constructor and
 * updateMemento read the core through seedGen.core, clear element marks, copy the field, search
 * all step matches and filter them through searchAndRemoveDuplicate, optionally narrowing them to
 * the bot strategy's single best step. applyMemento restores the stored values and rebuilds shape
 * containers from stored positions against the live field. getStepMatchByIdx hands out stored
 * steps one at a time through the idxStep cursor, which both capture methods reset to 0. The
 * private analyze methods rank candidate moves by target type, preferring boosters, chain
 * reactions, target colours, substrate layers or blocker-adjacent moves, and fall back to a random
 * pick.
 */
using m3core.v3.api;
using m3core.v3.cmp;
using m3core.v3.game.api;
using m3core.v3.impl;
using m3core.v3.impl.booster;
using m3core.v3.type;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace m3core.v3.game.cmp
{
    public class GMemento
    {
        public GMemento parent;

        /// <summary>
        /// Индекс ходов матча в текущем состоянии
        /// </summary>
        public int idxStep;

        /// <summary>
        /// количество спор на поле
        /// </summary>
        public int numberSpore;

        /// <summary>
        /// Добавлен ли дополнительный шаг
        /// </summary>
        public bool addingExtraStep;

        /// <summary>
        /// Количество чуммных на поле уровня
        /// </summary>
        public int numberPlague;

        /// <summary>
        /// Count of each power other than NO_POWER found on the core field, rebuilt from scratch by
        /// copyField and applyField. For example, two elements of one power and one of another give
        /// two keys with values 2 and 1. applyField counts before it writes the stored boxes back,
        /// so after applyMemento the counts describe the core field as it was before restoring.
        /// </summary>
        public Dictionary<TypePower, int> numberPowers;

        /// <summary>
        /// Clone of the core's target taken at capture time. applyMemento gives the core a further
        /// clone rather than this object, and calculateProgress on it supplies the value appended
        /// to dynamic.
        /// </summary>
        public Target target;

        /// <summary>
        /// Flat row-major copy of the field with one SGBox per cell and length size.i * size.j.
        /// Cell (i, j) sits at i * size.j + j, so on a field 8 columns wide cell (2, 3) is entry
        /// 19. copyField and applyField reuse this array and assume the core field still has the
        /// same dimensions.
        /// </summary>
        public SGBox[] field;

        public SGStepMatch parentStep;
        /// <summary>
        /// Шаги матча, которые могут быть сделанны бот'ом.
        /// </summary>
        public SGStepMatch[] steps;

        /// <summary>
        /// Progress history: a fresh copy of the parent's list with the current target progress
        /// appended. A parent list [0.1, 0.25] and progress 0.4 give [0.1, 0.25, 0.4], while the
        /// parent list itself is left unchanged.
        /// </summary>
        public List<float> dynamic;

        /// <summary>
        /// Shape containers stored as mask plus cell positions instead of box references, so they
        /// can be rebuilt against whichever field applyMemento is given. The list is null when the
        /// core had no shapes at capture.
        /// </summary>
        public List<SGShapeContainer> cacheMShape;

        /// <summary>
        /// Copy of the colouriser's idxResult, written back as-is by applyMemento.
        /// </summary>
        public int indexResult;

        /// <summary>
        /// Element-by-element copy of the colouriser's lastResult, so later writes to the core's
        /// array do not reach this snapshot. It is null when the core had none, and applyMemento
        /// then sets the core's array to null as well.
        /// </summary>
        public int[,] lastResultColors;

        /// <summary>
        /// Clone of the core's tuning step. applyMemento gives both tuningStep and validStep their
        /// own separate clone of it, so neither shares this object.
        /// </summary>
        public TuningStep tuningStep;

        public int lastBalancingStep;

        public bool changeResetBlock;

        /// <summary>
        /// Per-colour flags copied from the colouriser at capture and copied back into a new array
        /// on apply. The array length follows the core's array at capture time.
        /// </summary>
        public bool[] colorsInvolved;

        /// <summary>
        /// Leaves every field at its default, including a null field array, so the first
        /// updateMemento call goes through createField rather than copyField.
        /// </summary>
        public GMemento()
        {
        }

        /// <summary>
        /// Builds the snapshot in one pass: colouring and tuning state, progress list, spore count,
        /// target, field copy, filtered move list and shape cache. With limit set, the filtered
        /// moves are handed to the bot strategy and only its single best step is kept.
        /// </summary>
        public GMemento(SeedGen seedGen, List<float> parentDynamic, bool limit = false)
        {
            CoreLogic core = seedGen.core;

            // The tuning step is cloned, and lastResult and colorsInvolved are copied below, so
            // later changes in the core leave this snapshot unchanged.
            tuningStep = core.sIntellij.tuningStep.Clone();
            lastBalancingStep = core.sIntellij._lastBalancingStep;
            changeResetBlock = core.sIntellij.changeResetBlock;
            indexResult = core.sIntellij.sColorize.idxResult;
            if (core.sIntellij.sColorize.lastResult != null)
            {
                this.lastResultColors = 
					new int[ core.sIntellij.sColorize.lastResult.GetLength(0), core.sIntellij.sColorize.lastResult.GetLength(1) ];
                for (int i = 0; i < lastResultColors.GetLength(0); i++)
                {
                    for (int j = 0; j < lastResultColors.GetLength(1); j++)
                    {
                        lastResultColors[i, j] = core.sIntellij.sColorize.lastResult[i, j];
                    }
                }
            }
            // сохраняем какие цвета были задействованы
            colorsInvolved = new bool[core.sIntellij.sColorize.colorsInvolved.Length];
            for (int i = 0; i < colorsInvolved.Length; i++)
            {
                colorsInvolved[i] = core.sIntellij.sColorize.colorsInvolved[i];
            }

            dynamic = new List<float>();
            if (parentDynamic != null)
            {
                for (int i = 0; i < parentDynamic.Count; i++)
                {
                    dynamic.Add(parentDynamic[i]);
                }
            }
            idxStep = 0;
            numberSpore = core.sFieldAnalyzer.numberSporeInField;
            // In a new object numberPlague starts at 0, so it takes the spore count whenever that
            // is positive. Five spores give numberPlague 5; zero spores leave it at 0.
            if (numberSpore > numberPlague)
            {
                numberPlague = numberSpore;
            }
          
            target = core.target.CloneTarget();
            dynamic.Add((float)target.calculateProgress());
            // Marks are cleared before the field is copied and steps are searched, so both the
            // snapshot and the search see the field with no marks set.
            core.resetElementsMarksInField();
            createField(core.field);
            // The list is searched with all priorities. Entries are nulled in place by
            // searchAndRemoveDuplicate, so the outer loop skips any step already absorbed by an
            // earlier one.
            List<StepMatch> lSteps = core.sSearchSteps.findAllStepMatchOnField(false, TypePriority.ALL);
            List<StepMatch> result = new List<StepMatch>();
            for(int i = 0; i < lSteps.Count;i++)
            {
                if (lSteps[i] != null)
                {
                    searchAndRemoveDuplicate(lSteps[i], lSteps, result);
                }
            }
            if (limit)
            {
                // createStepMatchData wraps each filtered step in a StepMatchInfo for the
                // strategy. The filtered list is then replaced by the one step the strategy
                // returns.
                StepMatchInfo bestStep = seedGen.strategyOfBot.findOneBestStep(createStepMatchData(core, result), core);
                result.Clear();
                result.Add(bestStep.stepMatch);
            }

            steps = new SGStepMatch[result.Count];
            for (int i = 0; i < result.Count; i++)
            {
                SGStepMatch step = new SGStepMatch(result[i]);
                // posB is the cell the moved element swaps into. When no neighbour exists in the
                // move direction, the opposite direction is tried, as in updateMemento.
                GElement eB = core.getGElementByDirection(step.posA, result[i].actionDirection);
                if (eB == null)
                {
                    eB = core.getGElementByDirection(step.posA, core.field.reverDirectionForRectField(result[i].actionDirection));
                }
                step.posB = eB.position;
                step.mementoID = -1;
                steps[i] = step;
            }

            // The shape cache is built only when the core has at least one shape container. Each
            // element is stored by a copy of its position rather than as a reference.
            if (core.sDeletionMatches.shapeContainers != null && core.sDeletionMatches.shapeContainers.Count > 0)
            {
                cacheMShape = new List<SGShapeContainer>();
                List<MShapeContainer> c = core.sDeletionMatches.shapeContainers;
                for (int i = 0; i < c.Count; i++)
                {
                    SGShapeContainer shape = new SGShapeContainer();
                    shape.mask = c[i].mask;
                    shape.pos = new PVector2[c[i].elements.Length];
                    for(int j = 0; j < shape.pos.Length; j++)
                    {
                        shape.pos[j] = new PVector2( c[i].elements[j].position);
                    }
                    cacheMShape.Add(shape);
                }
            }
        }

        /// <summary>
        /// Builds a readable dump of every target setting: type, needed and collected counts, and
        /// the component's element type and colour when a component is present.
        /// </summary>
        public string getTargetStr()
        {
            string result = "[ Target ] \n";
            for (int j = 0; j < target.configuration.Count; j++)
            {
                TrSetting setting = target.configuration[j];
                result += "[ setting [ " + j + " ] ]\n";
                result += "type = " + setting.type + "\n";
                result += "need = " + setting.needToCollected + "\n";
                result += "collect = " + setting.collected + "\n";
                if (setting.component != null)
                {
                    result += "component \n";
                    result += "TypeElement = " + setting.component.typeElement + "\n";
                    result += "Color = " + setting.component.color + "\n";
                }
                result += "\n";
            }

            return result;
        }

        /// <summary>
        /// Lists the step cursor followed by both swap positions of every stored step.
        /// </summary>
        public string getStepsInfog()
        {
            string result = "[ Step Match in Memento ]\n";
            result += "[ index Step ] -> " + idxStep;
            for (int i = 0; i < steps.Length; i++)
            {
                result += "[ " + i + " ] ->  " + "posA( "+ steps[i].posA.i + " , " + steps[i].posA.j + " ) " +
                            "posB ( " + steps[i].posB.i + " , " + steps[i].posB.j + ")  \n";
            }

            return result;
        }

        /// <summary>
        /// Возвращает состояние мементо поля
        /// </summary>
        /// <returns></returns>
        public string getFieldStr(CoreLogic core)
        {
            string strCol = "[ Colors ] \n";
            string strType = "[ Type ] \n";
            string strBoos = "[ Booster ] \n";
            string strSub = "[ Substrate ] \n";
            for (int i = 0; i < core.field.size.i; i++)
            {
                for (int j = 0; j < core.field.size.j; j++)
                {
       
                    int index = (i * core.field.size.j) + j;
                    SGBox box = field[index];
                    if (box.element != null)
                    {
                        strCol += "[ " + box.element.color + " ]";
                        strType += "[ " + box.element.property.typeElement + " ]";
                        strBoos += "[ " + box.element.power + " ]";
                    }
                    else
                    {
                        strCol += "[ 0 ]";
                        strType += "[ " + TypeElement.NO_TYPE + " ]";
                        strBoos += "[ " + TypePower.NO_POWER + " ]";
                    }
                    
                    if(box.substrate != null)
                    {
                        strSub += "[ " + box.substrate.numberLayer + " ]";
                    }
                    else
                    {
                        strSub += "[ 0 ]";
                    }
                }
                strCol += "\n";
                strType += "\n";
                strBoos += "\n";
                strSub += "\n";
            }

            return strCol + "\n" + strType + "\n" + strBoos + "   " + "\n" + strSub + "\n";
        }

        /// <summary>
        /// Возвращает состояние поля ядра
        /// </summary>
        /// <returns></returns>
        public string getFieldInCore(CoreLogic core)
        {
            string strCol = "[ Colors ] \n";
            string strType = "[ Type ] \n";
            string strBoos = "[ Booster ] \n";
            string strSub = "[ Substrate ] \n";
            for (int i = 0; i < core.field.size.i; i++)
            {
                for (int j = 0; j < core.field.size.j; j++)
                {

                    int index = (i * core.field.size.j) + j;
                    IBox box = core.field.boxes[i,j];
                    if (box.element != null)
                    {
                        strCol += "[ " + box.element.color + " ]";
                        strType += "[ " + box.element.property.typeElement + " ]";
                        strBoos += "[ " + box.element.power + " ]";
                    }
                    else
                    {
                        strCol += "[ 0 ]";
                        strType += "[ " + TypeElement.NO_TYPE + " ]";
                        strBoos += "[ " + TypePower.NO_POWER + " ]";
                    }

                    if (box.substrate != null)
                    {
                        strSub += "[ " + box.substrate.numberLayer + " ]";
                    }
                    else
                    {
                        strSub += "[ 0 ]";
                    }
                }
                strCol += "\n";
                strType += "\n";
                strBoos += "\n";
                strSub += "\n";
            }

            return strCol + "\n" + strType + "\n" + strBoos + "   " + "\n" + strSub + "\n";
        }

        /// <summary>
        /// Refreshes an existing object with the same capture sequence as the constructor. It
        /// reuses the field array when present, clears lastResultColors and cacheMShape first so no
        /// earlier values remain, and leaves numberPlague untouched.
        /// </summary>
        public void updateMemento(SeedGen seedGen, List<float> parentDynamic, bool limit = false)
        {
            CoreLogic core = seedGen.core;

            // Each captured value replaces the previous one, so the object reflects only the core
            // as it is at this call.
            this.tuningStep = core.sIntellij.tuningStep.Clone();

            this.lastBalancingStep = core.sIntellij._lastBalancingStep;
            this.changeResetBlock = core.sIntellij.changeResetBlock;
            this.indexResult = core.sIntellij.sColorize.idxResult;
            this.lastResultColors = null;
            if (core.sIntellij.sColorize.lastResult != null)
            {
                this.lastResultColors =
                    new int[core.sIntellij.sColorize.lastResult.GetLength(0), core.sIntellij.sColorize.lastResult.GetLength(1)];
                for (int i = 0; i < lastResultColors.GetLength(0); i++)
                {
                    for (int j = 0; j < lastResultColors.GetLength(1); j++)
                    {
                        lastResultColors[i, j] = core.sIntellij.sColorize.lastResult[i, j];
                    }
                }
            }
            // сохраняем какие цвета были задействованы
            this.colorsInvolved = new bool[core.sIntellij.sColorize.colorsInvolved.Length];
            for (int i = 0; i < colorsInvolved.Length; i++)
            {
                colorsInvolved[i] = core.sIntellij.sColorize.colorsInvolved[i];
            }

            dynamic = new List<float>();
            if (parentDynamic != null)
            {
                for (int i = 0; i < parentDynamic.Count; i++)
                {
                    dynamic.Add(parentDynamic[i]);
                }
            }
            idxStep = 0;
            numberSpore = core.sFieldAnalyzer.numberSporeInField;
            this.target = (Target)core.target.Clone();
            dynamic.Add((float)target.calculateProgress());
            core.resetElementsMarksInField();
            // The SGBox array is allocated only once. Later calls overwrite its entries through
            // copyField, which also recounts numberPowers.
            if (field == null)
            {
                createField(core.field);
            }
            else
            {
                copyField(core.field);
            }
            
            List<StepMatch> lSteps = core.sSearchSteps.findAllStepMatchOnField(false, TypePriority.ALL);
            List<StepMatch> result = new List<StepMatch>();
            for (int i = 0; i < lSteps.Count; i++)
            {
                if (lSteps[i] != null)
                {
                    searchAndRemoveDuplicate(lSteps[i], lSteps, result);
                }
            }

            if (limit)
            {

                // As in the constructor, limit narrows the list to the strategy's single chosen
                // step before the SGStepMatch array is built.
                StepMatchInfo bestStep = seedGen.strategyOfBot.findOneBestStep(createStepMatchData(core, result), core);
                result.Clear();
                result.Add(bestStep.stepMatch);
            }
            steps = new SGStepMatch[result.Count];
            for (int i = 0; i < result.Count; i++)
            {
                SGStepMatch step = new SGStepMatch(result[i]);
                // posB is the neighbour in the move direction, or in the reverse direction when
                // that neighbour is missing, matching the constructor.
                GElement eB = core.getGElementByDirection(step.posA, result[i].actionDirection);
                if (eB == null)
                {
                    eB = core.getGElementByDirection(step.posA, core.field.reverDirectionForRectField(result[i].actionDirection));
                }
                step.posB = eB.position;
                step.mementoID = -1;
                steps[i] = step;
            }

            // When the core has no shapes, cacheMShape is left null.
            cacheMShape = null;
            if (core.sDeletionMatches.shapeContainers != null && core.sDeletionMatches.shapeContainers.Count > 0)
            {
                cacheMShape = new List<SGShapeContainer>();
                List<MShapeContainer> c = core.sDeletionMatches.shapeContainers;
                for (int i = 0; i < c.Count; i++)
                {
                    SGShapeContainer shape = new SGShapeContainer();
                    shape.mask = c[i].mask;
                    shape.pos = new PVector2[c[i].elements.Length];
                    for (int j = 0; j < shape.pos.Length; j++)
                    {
                        shape.pos[j] = new PVector2(c[i].elements[j].position);
                    }
                    cacheMShape.Add(shape);
                }
            }
        }

        /// <summary>
        /// Writes the snapshot back into the core in order: target, spore count and field first,
        /// then marks are cleared and target and level state are rechecked, then tuning, colouring
        /// and shape data are restored. The stored objects stay with the memento, so it can be
        /// applied again.
        /// </summary>
        public void applyMemento(CoreLogic core)
        {
            // The core receives a clone, so the memento keeps its own target object for later
            // applies.
            core.setTarget(target.Clone());
            // Only the spore count is restored here; numberPlague and dynamic are not written back
            // into the core.
            core.sFieldAnalyzer.numberSporeInField = numberSpore;
            applyField(core.field);
            core.resetElementsMarksInField();
            // checkTarget and updateCurrentStateLevel run only after the target, spore count and
            // field have been restored.
            core.target.checkTarget();
            
            core.updateCurrentStateLevel();
            // tuningStep and validStep each get their own clone, so changing one in the core does
            // not change the other or the memento.
            core.sIntellij.tuningStep = tuningStep.Clone();
            core.sIntellij.sColorize.validStep = tuningStep.Clone();
            core.sIntellij._lastBalancingStep = this.lastBalancingStep;
            core.sIntellij.changeResetBlock = this.changeResetBlock;
            core.sIntellij.sColorize.idxResult = this.indexResult;

            // When the snapshot has no colour result, the core's lastResult is cleared so no
            // result from a later state remains.
            if (lastResultColors != null)
            {
                core.sIntellij.sColorize.lastResult =
                    new int[lastResultColors.GetLength(0), lastResultColors.GetLength(1)];
                for (int i = 0; i < lastResultColors.GetLength(0); i++)
                {
                    for (int j = 0; j < lastResultColors.GetLength(1); j++)
                    {
                        core.sIntellij.sColorize.lastResult[i, j] = lastResultColors[i, j];
                    }
                }
            }
            else
            {
                core.sIntellij.sColorize.lastResult = null;
            }
            core.sIntellij.sColorize.colorsInvolved = new bool[colorsInvolved.Length];
            colorsInvolved.CopyTo(core.sIntellij.sColorize.colorsInvolved, 0);


            // A null cache clears the core's shape list. Otherwise a new list is built, resolving
            // each stored position to the box at that position in the given core's field.
            if (cacheMShape == null)
            {
                core.sDeletionMatches.shapeContainers = null;
            }
            else
            {
                if (cacheMShape.Count >= 0)
                {
                    core.sDeletionMatches.shapeContainers = new List<MShapeContainer>();
                    for (int i = 0; i < cacheMShape.Count; i++)
                    {
                        SGShapeContainer con = cacheMShape[i];
                        MShapeContainer mShape = new MShapeContainer();
                        mShape.mask = con.mask;
                        mShape.elements = new IBox[con.pos.Length];
                        for (int j = 0; j < mShape.elements.Length; j++)
                        {
                            mShape.elements[j] = core.field.getBox(con.pos[j]);
                        }
                        core.sDeletionMatches.shapeContainers.Add(mShape);
                    }
                }
            }
        }

        /// <summary>
        /// Returns the step under the cursor and then advances it, so repeated calls walk the steps
        /// in stored order. Callers must stop once idxStep reaches steps.Length, or the array
        /// access throws IndexOutOfRangeException.
        /// </summary>
        public SGStepMatch getStepMatchByIdx()
        {
            SGStepMatch result = steps[idxStep];
            idxStep = idxStep + 1;
            return result;
        }

        /// <summary>
        /// Wraps each step in a StepMatchInfo built against the same core, keeping the input order
        /// so result[i] matches steps[i].
        /// </summary>
        private StepMatchInfo[] createStepMatchData(CoreLogic core, List<StepMatch> steps)
        {
            StepMatchInfo[] result = new StepMatchInfo[steps.Count];
            for (int i = 0; i < steps.Count; i++)
            {
                result[i] = new StepMatchInfo(steps[i], core);
            }

            return result;
        }

        /// <summary>
        /// Dispatches to the ranking method for the target type. Any other target type gets a
        /// uniformly random step, which needs a non-empty list.
        /// </summary>
        private StepMatch findOptimalStepMatch(CoreLogic core, List<StepMatch> steps)
        {
            switch (target.type)
            {
                case TypeTarget.HIGHT_SCORE:
                    return analyzeStepInHightScore(core, steps);
                case TypeTarget.RECIPE:
                    return analyzeStepInRecipe(core, steps);
                case TypeTarget.CLEAR_FLOOR:
                    return analyzeStepInFloor(core, steps);
                case TypeTarget.RECIPE_SPECIAL:
                    return analyzeStepInBoots(core, steps);
            }

            return steps[new System.Random().Next(0, steps.Count)];
        }

        /// <summary>
        /// Picks a move in tiers, stopping at the first tier that yields a step. First comes a
        /// booster step holding a powered element with exactly two elements, returned at once. Next
        /// come other such booster steps, then any step with a powered element, each group resolved
        /// by findStepMatchWithChain. Then the first booster step, then the step with the most
        /// elements. Requires a non-empty list because steps[0] is read.
        /// </summary>
        private StepMatch analyzeStepInHightScore(CoreLogic core, List<StepMatch> steps)
        {
            List<StepMatch> booster = new List<StepMatch>();
            for (int i = 0; i < steps.Count; i++)
            {
                if (steps[i].isBooster)
                {
                    if (isHaveBoosterElement(steps[i]))
                    {
                        if (steps[i].elements.Count == 2)
                        {
                            return steps[i];
                        }
                        else
                        {
                            booster.Add(steps[i]);
                        }
                    }
                }
            }
            // The booster list is still empty whenever the next tier starts, because any tier that
            // adds to it returns.
            if (booster.Count > 0)
            {
                return findStepMatchWithChain(core, booster);
            }

            for (int i = 0; i < steps.Count; i++)
            {
                if (isHaveBoosterElement(steps[i]))
                {
                    booster.Add(steps[i]);
                }
            }
            if (booster.Count > 0)
            {
                return findStepMatchWithChain(core, booster);
            }

            for (int i = 0; i < steps.Count; i++)
            {
                if (steps[i].isBooster)
                {
                    return steps[i];
                }
            }
            // if we don`t have booster
            int maxElement = 0;
            int maxCount = steps[0].elements.Count;
            for (int i = 0; i < steps.Count; i++)
            {
                if (steps[i].elements.Count > maxCount)
                {
                    maxElement = i;
                    maxCount = steps[i].elements.Count;
                }
            }

            if (maxCount == 3)
            {
                return steps[new System.Random().Next(0, steps.Count)];
            }

            return steps[maxElement];
        }

        /// <summary>
        /// Returns the first candidate whose powered elements can reach another powered element,
        /// otherwise a random candidate. The list must be non-empty.
        /// </summary>
        private StepMatch findStepMatchWithChain(CoreLogic core, List<StepMatch> booster)
        {
            for (int i = 0; i < booster.Count; i++)
            {
                if (isHaveChainBoosterReaction(core, booster[i]))
                {
                    return booster[i];
                }
            }
            return booster[new System.Random().Next(0, booster.Count)];
        }

        /// <summary>
        /// True if any powered element in the step would select a box holding another powered
        /// element.
        /// </summary>
        private bool isHaveChainBoosterReaction(CoreLogic core, StepMatch stepMatch)
        {
            for (int i = 0; i < stepMatch.elements.Count; i++)
            {
                if (stepMatch.elements[i].power != TypePower.NO_POWER)
                {
                    if (isHaveChainBoosterReaction(core, stepMatch.elements[i]))
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Asks the booster mask for that power which cells it selects from the element's position.
        /// The first entry of the selection is skipped, and any later selected box holding a
        /// powered element counts as a chain. A power with no mask, or a selection of one cell or
        /// fewer, gives false.
        /// </summary>
        private bool isHaveChainBoosterReaction(CoreLogic core, IElement element)
        {
            PVector2 pos = element.parent.position;
            BoosterMask booster = core.sDeletionMatches.getBoosterByType(element.power);
            if (booster == null)
            {
                return false;
            }
            List<PVector2> selectedBoxes = booster.selected(core.target, core.field, new PVector2[] { pos });
            if (selectedBoxes != null && selectedBoxes.Count > 1)
            {
                for (int i = 1; i < selectedBoxes.Count; i++)
                {
                    IBox sBox = core.field.getBox(selectedBoxes[i]);
                    if (sBox != null && sBox.element != null)
                    {
                        if (sBox.element.power != TypePower.NO_POWER)
                        {
                            return true;
                        }
                    }
                    
                }
            }
           
            return false;
        }

        /// <summary>
        /// Ranks moves for recipe targets. Steps are first narrowed to those containing a colour
        /// still needed by an incomplete element setting. If none match, the booster tiers of the
        /// high-score method run on all steps, ending in a random pick. If some match, the same
        /// tiers run on the matching steps only, ending in the most-elements rule.
        /// </summary>
        private StepMatch analyzeStepInRecipe(CoreLogic core, List<StepMatch> steps)
        {
            List<TrSetting> colorSettingsList = getColorSetting();

            List<StepMatch> stepsWithColor = new List<StepMatch>();
            for (int i = 0; i < steps.Count; i++)
            {
                if (isHaveColor(colorSettingsList, steps[i]))
                {
                    stepsWithColor.Add(steps[i]);
                }
            }

            List<StepMatch> booster = new List<StepMatch>();
            if (stepsWithColor.Count == 0)
            {
                for (int i = 0; i < steps.Count; i++)
                {
                    if (steps[i].isBooster)
                    {
                        if (isHaveBoosterElement(steps[i]))
                        {
                            if (steps[i].elements.Count == 2)
                            {
                                return steps[i];
                            }
                            else
                            {
                                booster.Add(steps[i]);
                            }
                        }
                    }
                }
                if (booster.Count > 0)
                {
                    return findStepMatchWithChain(core, booster);
                }
                for (int i = 0; i < steps.Count; i++)
                {
                    if (isHaveBoosterElement(steps[i]))
                    {
                        booster.Add(steps[i]);
                    }
                }
                if (booster.Count > 0)
                {
                    return findStepMatchWithChain(core, booster);
                }

                for (int i = 0; i < steps.Count; i++)
                {
                    if (steps[i].isBooster)
                    {
                        return steps[i];
                    }

                }
                // With no colour match and no booster of any kind, the pick is uniformly random
                // over all steps.
                return steps[new System.Random().Next(0, steps.Count)];
            }

            booster = new List<StepMatch>();
            for (int i = 0; i < stepsWithColor.Count; i++)
            {
                if (stepsWithColor[i].isBooster)
                {
                    if (isHaveBoosterElement(stepsWithColor[i]))
                    {
                        if (stepsWithColor[i].elements.Count == 2)
                        {
                            return stepsWithColor[i];
                        }
                        else
                        {
                            booster.Add(stepsWithColor[i]);
                        }
                    }
                }
            }
            if (booster.Count > 0)
            {
                return findStepMatchWithChain(core, booster);
            }
            for (int i = 0; i < stepsWithColor.Count; i++)
            {
                if (isHaveBoosterElement(stepsWithColor[i]))
                {
                    booster.Add(stepsWithColor[i]);
                }
            }
            if (booster.Count > 0)
            {
                return findStepMatchWithChain(core, booster);
            }

            for (int i = 0; i < stepsWithColor.Count; i++)
            {
                if (stepsWithColor[i].isBooster)
                {
                    return stepsWithColor[i];
                }
            }
            // if we don`t have booster
            int maxElement = 0;
            // Same most-elements rule as the high-score method, limited to coloured steps. A
            // maximum of 3 means a random coloured step.
            int maxCount = stepsWithColor[0].elements.Count;
            for(int i = 0; i < stepsWithColor.Count; i++)
            {
                if(stepsWithColor[i].elements.Count > maxCount)
                {
                    maxElement = i;
                    maxCount = stepsWithColor[i].elements.Count;
                }
            }

            if(maxCount == 3)
            {
                return stepsWithColor[new System.Random().Next(0, stepsWithColor.Count)];
            }

            return stepsWithColor[maxElement];
        }

        /// <summary>
        /// Ranks moves for floor-clearing targets by how many layered substrate cells a move
        /// touches. The tiers are: booster steps with a powered element on layered cells, then any
        /// powered step on layered cells, then the step covering the most layered cells. When no
        /// step touches a layer, the usual booster fallbacks and a random pick follow.
        /// </summary>
        private StepMatch analyzeStepInFloor(CoreLogic core, List<StepMatch> steps)
        {
            List<StepMatch> booster = new List<StepMatch>();
            for (int i = 0; i < steps.Count; i++)
            {
                if (steps[i].isBooster)
                {
                    if (isHaveBoosterElement(steps[i]))
                    {
                        if (countNumberFloorInStep(core, steps[i]) > 0)
                        {
                            booster.Add(steps[i]);
                        }
                    }
                }
            }
            if (booster.Count > 0)
            {
                return findStepMatchWithChain(core, booster);
            }
            for (int i = 0; i < steps.Count; i++)
            {
                if (isHaveBoosterElement(steps[i]))
                {
                    if (countNumberFloorInStep(core, steps[i]) > 0)
                    {
                        booster.Add(steps[i]);
                    }
                }
            }
            if (booster.Count > 0)
            {
                return findStepMatchWithChain(core, booster);
            }

            int maxElement = 0;
            int maxCount = 0;
            for (int i = 0; i < steps.Count; i++)
            {
                // Strictly greater keeps the earliest step among ties. Floor counts [0, 2, 2, 1]
                // pick index 1.
                int count = countNumberFloorInStep(core, steps[i]);
                if (count > maxCount)
                {
                    maxElement = i;
                    maxCount = count;
                }
            }
            if (maxCount == 0)
            {
                for (int i = 0; i < steps.Count; i++)
                {
                    if (steps[i].isBooster)
                    {
                        if (countNumberFloorInStep(core, steps[i]) > 0)
                        {
                            return steps[i];
                        }
                    }
                }
                for (int i = 0; i < steps.Count; i++)
                {
                    if (steps[i].isBooster)
                    {
                        if (isHaveBoosterElement(steps[i]))
                        {
                            booster.Add(steps[i]);
                        }
                    }
                }
                if (booster.Count > 0)
                {
                    return findStepMatchWithChain(core, booster);
                }
                for (int i = 0; i < steps.Count; i++)
                {
                    if (isHaveBoosterElement(steps[i]))
                    {
                        booster.Add(steps[i]);
                    }
                }
                if (booster.Count > 0)
                {
                    return findStepMatchWithChain(core, booster);
                }
                for (int i = 0; i < steps.Count; i++)
                {
                    if (steps[i].isBooster)
                    {
                        return steps[i];
                    }
                }
                return steps[new System.Random().Next(0, steps.Count)];
            }

            return steps[maxElement];
        }
        
        /// <summary>
        /// Ranks moves for special-recipe targets across thirteen tiers of decreasing strictness,
        /// combining four tests: isBooster, a blocker next to the move, a reachable grabbable
        /// element, and a powered element. Tiers that collect candidates go through
        /// findStepMatchWithChain, and tiers that return directly take the first match in list
        /// order. The final fallback is a random step.
        /// </summary>
        private StepMatch analyzeStepInBoots(CoreLogic core, List<StepMatch> steps)
        {
            List<StepMatch> boot = new List<StepMatch>();
            for (int i = 0; i < steps.Count; i++)
            {
                if (steps[i].isBooster)
                {
                    if (isHaveBlockerAroundStep(core, steps[i]) > 0)
                    {
                        if (isStepMatchCanMoveBoost(core, steps[i]))
                        {
                            if (isHaveBoosterElement(steps[i]))
                            {
                                boot.Add(steps[i]);
                            }
                        }
                    }
                }
            }
            if (boot.Count > 0)
            {
                return findStepMatchWithChain(core, boot);
            }
            // This tier admits booster steps without powered elements. Those never pass the chain
            // test, so a list made only of them ends in a random pick inside
            // findStepMatchWithChain.
            for (int i = 0; i < steps.Count; i++)
            {
                if (steps[i].isBooster)
                {
                    if (isHaveBlockerAroundStep(core, steps[i]) > 0)
                    {
                        if (isStepMatchCanMoveBoost(core, steps[i]))
                        {
                            boot.Add(steps[i]);
                        }
                    }
                }
            }
            if (boot.Count > 0)
            {
                return findStepMatchWithChain(core, boot);
            }

            for (int i = 0; i < steps.Count; i++)
            {
                if (steps[i].isBooster)
                {
                    if (isHaveBlockerAroundStep(core, steps[i]) > 0)
                    {
                        if (isHaveBoosterElement(steps[i]))
                        {
                            boot.Add(steps[i]);
                        }
                    }
                }
            }
            if (boot.Count > 0)
            {
                return findStepMatchWithChain(core, boot);
            }

            // Booster steps next to a blocker are preferred over all booster steps that only reach
            // a grabbable element.
            for (int i = 0; i < steps.Count; i++)
            {
                if (steps[i].isBooster)
                {
                    if (isHaveBlockerAroundStep(core, steps[i]) > 0)
                    {
                        return steps[i];
                    }
                }
            }

            for (int i = 0; i < steps.Count; i++)
            {
                if (steps[i].isBooster)
                {
                    if (isStepMatchCanMoveBoost(core, steps[i]))
                    {
                        if (isHaveBoosterElement(steps[i]))
                        {
                            boot.Add(steps[i]);
                        }
                    }
                }
            }
            if (boot.Count > 0)
            {
                return findStepMatchWithChain(core, boot);
            }

            for (int i = 0; i < steps.Count; i++)
            {
                if (steps[i].isBooster)
                {
                    if (isStepMatchCanMoveBoost(core, steps[i]))
                    {
                        return steps[i];
                    }
                }
            }
            for (int i = 0; i < steps.Count; i++)
            {
                if (isHaveBlockerAroundStep(core, steps[i]) > 0)
                {
                    if (isStepMatchCanMoveBoost(core, steps[i]))
                    {
                        if (isHaveBoosterElement(steps[i]))
                        {
                            boot.Add(steps[i]);
                        }
                    }
                }
            }
            if (boot.Count > 0)
            {
                return findStepMatchWithChain(core, boot);
            }
            for (int i = 0; i < steps.Count; i++)
            {
                if (isHaveBlockerAroundStep(core, steps[i]) > 0)
                {
                    if (isHaveBoosterElement(steps[i]))
                    {
                        boot.Add(steps[i]);
                    }
                }
            }
            if (boot.Count > 0)
            {
                return findStepMatchWithChain(core, boot);
            }
            for (int i = 0; i < steps.Count; i++)
            {
                if (isStepMatchCanMoveBoost(core, steps[i]))
                {
                    if (isHaveBoosterElement(steps[i]))
                    {
                        boot.Add(steps[i]);
                    }
                }
            }
            if (boot.Count > 0)
            {
                return findStepMatchWithChain(core, boot);
            }

            for (int i = 0; i < steps.Count; i++)
            {
                if (steps[i].isBooster)
                {
                    if (isHaveBoosterElement(steps[i]))
                    {
                        boot.Add(steps[i]);
                    }
                }
            }
            if (boot.Count > 0)
            {
                return findStepMatchWithChain(core, boot);
            }
            for (int i = 0; i < steps.Count; i++)
            {
                if (isHaveBoosterElement(steps[i]))
                {
                    boot.Add(steps[i]);
                }
            }
            if (boot.Count > 0)
            {
                return findStepMatchWithChain(core, boot);
            }

            for (int i = 0; i < steps.Count; i++)
            {
                if (steps[i].isBooster)
                {
                    return steps[i];
                }
            }
            // Reached only when no step is a booster, is near a blocker or holds a powered
            // element.
            return steps[new System.Random().Next(0, steps.Count)];
        }

        /// <summary>
        /// True if walking from any matched cell other than the moved element's, or from the cell
        /// the moved element swaps into, reaches an element whose property has grab set.
        /// </summary>
        private bool isStepMatchCanMoveBoost(CoreLogic core, StepMatch step)
        {
            PVector2 movePos = step.actionElements.parent.position;
            for (int i = 0; i < step.elements.Count; i++)
            {
                if (step.elements[i].parent.position.Equals(movePos))
                {
                        continue;
                }
                if (isFindBootsByMainLink(core, step.elements[i].parent.position))
                {
                    return true;
                }
            }
            ITile tile = core.field.getTile(movePos, step.actionDirection);

            if(isFindBootsByMainLink(core, tile.position))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Walks from the position one tile at a time against the tile's main link (or its portal
        /// link when there is none), skipping empty boxes. The walk ends true at an element with
        /// grab set. It ends false at a missing or HIDE tile, or at a FREEZE, LOCKED, PLAGUE or
        /// STONE element.
        /// </summary>
        private bool isFindBootsByMainLink(CoreLogic core, PVector2 position)
        {
            ITile tile = core.field.getTile(position);
            while (true)
            {
                if (tile == null)
                {
                    return false;
                }
                if (tile.typeTile == TypeTile.HIDE)
                {
                    return false;
                }
                IBox box = core.field.getBox(tile);
                if(box == null || box.element == null)
                {
                    tile = moveTileUp(tile, core.field);
                    continue;
                }
                if (box.element.property.grab)
                {
                    return true;
                }
                if (
                    box.element.property.typeElement == TypeElement.FREEZE ||
                    box.element.property.typeElement == TypeElement.LOCKED ||
                    box.element.property.typeElement == TypeElement.PLAGUE ||
                    box.element.property.typeElement == TypeElement.STONE)
                {
                    return false;
                }
                tile = moveTileUp(tile, core.field);
            }
        }

        /// <summary>
        /// Counts the move's cells that border a FREEZE, PLAGUE or STONE element, skipping the
        /// moved element's own cell and adding the cell it swaps into. Callers only test the count
        /// against zero.
        /// </summary>
        private int isHaveBlockerAroundStep(CoreLogic core, StepMatch step)
        {
            int count = 0;
            PVector2 movePos = step.actionElements.parent.position;
            for (int i = 0; i < step.elements.Count; i++)
            {
                if (step.elements[i].parent.position.Equals(movePos))
                {
                    continue;
                }
                if (isHaveBlockers(core, step.elements[i]))
                {
                    count++;
                }
            }

            ITile tile = core.field.getTile(movePos, step.actionDirection);
            IBox box = core.field.getBox(tile);
            if (isHaveBlockers(core,box.element))
            {
                count++;
            }
            return count;
        }

        /// <summary>
        /// Looks at the first four links of the element's tile. Missing links and empty boxes are
        /// ignored. LOCKED is not treated as a blocker here, unlike in isFindBootsByMainLink.
        /// </summary>
        private bool isHaveBlockers(CoreLogic core, IElement element)
        {
            ITile tile = core.field.getTile(element.parent);
            for (int i = 0; i < 4; i++)
            {
                ITileLink<ITile> link = tile.links[i];
                if (link == null || link.tile == null)
                {
                    continue;
                }
                IBox box = core.field.getBox(link.tile);
                if (box.element == null)
                {
                    continue;
                }
                switch (box.element.property.typeElement)
                {
                    case TypeElement.FREEZE:
                        return true;
                    case TypeElement.PLAGUE:
                        return true;
                    case TypeElement.STONE:
                        return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns the neighbour opposite the tile's main link direction, or opposite its portal
        /// link when no main link exists. It returns null for a null tile or a tile with neither
        /// link.
        /// </summary>
        private ITile moveTileUp(ITile tile, IField field)
        {
            if (tile == null)
            {
                return null;
            }

            ITileLink<ITile> link = tile.findMainLink();
            if (link == null)
            {
                link = tile.findPortalLink();
                if (link == null)
                {
                    return null;
                }
            }

            return getTileByDirection(revertDirection(link.direction), tile, field);
        }

        /// <summary>
        /// Swaps each direction with its opposite, pairing 0 with 2, 1 with 3, 4 with 6 and 5 with
        /// 7. Any other value is returned unchanged.
        /// </summary>
        private Direction revertDirection(Direction direction)
        {
            switch (direction)
            {
                case Direction.DIR_0:
                    return Direction.DIR_2;
                case Direction.DIR_1:
                    return Direction.DIR_3;
                case Direction.DIR_2:
                    return Direction.DIR_0;
                case Direction.DIR_3:
                    return Direction.DIR_1;
                case Direction.DIR_4:
                    return Direction.DIR_6;
                case Direction.DIR_5:
                    return Direction.DIR_7;
                case Direction.DIR_6:
                    return Direction.DIR_4;
                case Direction.DIR_7:
                    return Direction.DIR_5;
            }

            return direction;
        }

        /// <summary>
        /// Maps a direction to a grid offset: DIR_0 is j-1, DIR_1 is i-1, DIR_2 is j+1, DIR_3 is
        /// i+1, and DIR_4 to DIR_7 are the diagonals. For example, tile (4, 5) with DIR_4 gives the
        /// tile at (3, 4).
        /// </summary>
        private ITile getTileByDirection(Direction direction, ITile tile, IField field)
        {
            if (tile == null)
            {
                return null;
            }
            switch (direction)
            {
                case Direction.DIR_0:
                    return field.getTile(tile.position.i, tile.position.j - 1);
                case Direction.DIR_1:
                    return field.getTile(tile.position.i - 1, tile.position.j);
                case Direction.DIR_2:
                    return field.getTile(tile.position.i, tile.position.j + 1);
                case Direction.DIR_3:
                    return field.getTile(tile.position.i + 1, tile.position.j);
                case Direction.DIR_4:
                    return field.getTile(tile.position.i - 1, tile.position.j - 1);
                case Direction.DIR_5:
                    return field.getTile(tile.position.i - 1, tile.position.j + 1);
                case Direction.DIR_6:
                    return field.getTile(tile.position.i + 1, tile.position.j + 1);
                case Direction.DIR_7:
                    return field.getTile(tile.position.i + 1, tile.position.j - 1);
            }

            return null;
        }
        
        /// <summary>
        /// Collects the target settings that are incomplete, of ELEMENT type, and whose component
        /// colour is greater than zero.
        /// </summary>
        private  List<TrSetting> getColorSetting()
        {
            List<TrSetting> result = new List<TrSetting>();
            for (int i = 0; i < target.configuration.Count; i++)
            {
                TrSetting setting = target.configuration[i];
                if (!setting.complete)
                {
                    if (setting.type == TypeTrSetting.ELEMENT)
                    {
                        if (setting.component.color > 0)
                        {
                            result.Add(setting);
                        }
                    }
                }
            }

            return result;
        }
        
        /// <summary>
        /// Counts matched cells with at least one substrate layer, then adds the cell in the action
        /// direction from the moved element. Three elements, two on layered cells, plus a layered
        /// target cell give 3.
        /// </summary>
        private int countNumberFloorInStep(CoreLogic core, StepMatch step)
        {
            int numberFloor = 0;
            // the first group of elements
            for (int j = 0; j < step.elements.Count; j++)
            {
                IBox box = step.elements[j].parent;
                if (box.substrate != null && box.substrate.numberLayer > 0)
                {
                    numberFloor++;
                }
            }
            // choose element
            PVector2 posA = step.actionElements.parent.position;
            Direction dir = step.actionDirection;
            PVector2 posB = core.getGElementByDirection(posA, dir).position;
            IBox box2 = core.field.getBox(posB);
            if (box2.substrate != null && box2.substrate.numberLayer > 0)
            {
                numberFloor++;
            }
            return numberFloor;
        }

        /// <summary>
        /// True as soon as any matched element carries a power other than NO_POWER.
        /// </summary>
        private bool isHaveBoosterElement(StepMatch step)
        {
            for (int i = 0; i < step.elements.Count; i++)
            {
                if (step.elements[i].power != TypePower.NO_POWER)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// True if any matched element has the colour of an ELEMENT setting whose component is set.
        /// </summary>
        private bool isHaveColor(List<TrSetting> settings, StepMatch stepMatch)
        {
            for (int i = 0; i < settings.Count; i++)
            {
                if (settings[i].type == TypeTrSetting.ELEMENT)
                {
                    if (settings[i].component != null)
                    {
                        for (int j = 0; j < stepMatch.elements.Count; j++)
                        {
                            if (settings[i].component.color == stepMatch.elements[j].color)
                            {
                                return true;
                            }
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Allocates the flat array and wraps each core box in a new SGBox, filling the array row
        /// by row through the shared ij counter.
        /// </summary>
        private void createField(IField field)
        {
            this.field = new SGBox[field.size.i * field.size.j];
            for (int i = 0, ij = 0; i < field.size.i; i++)
            {
                for (int j = 0; j < field.size.j; j++, ij++)
                {
                    this.field[ij] = new SGBox(field.boxes[i,j],false);
                }
            }
        }

        /// <summary>
        /// Overwrites the existing SGBox entries in place and recounts powers, so this.field must
        /// already hold size.i * size.j entries.
        /// </summary>
        private void copyField(IField field)
        {
            numberPowers = new Dictionary<TypePower, int>();
            for (int i = 0, ij = 0; i < field.size.i; i++)
            {
                for (int j = 0; j < field.size.j; j++, ij++)
                {
                    IElement element = field.boxes[i, j].element;
                    if(element != null)
                    {
                        if (element.power != TypePower.NO_POWER)
                        {
                            if (numberPowers.ContainsKey(element.power))
                                numberPowers[element.power] = numberPowers[element.power] + 1;
                            else
                                numberPowers.Add(element.power, 1);
                        }

                    }
                    this.field[ij].setConfig(field.boxes[i, j], false);
                }
            }
        }

        /// <summary>
        /// Counts powers on the core field first, then writes each stored box into the matching
        /// core box through the same row-major index used at capture.
        /// </summary>
        private void applyField(IField field)
        {
            numberPowers = new Dictionary<TypePower, int>();
            for (int i = 0, ij = 0; i < field.size.i; i++)
            {
                for (int j = 0; j < field.size.j; j++, ij++)
                {
                    IElement element = field.boxes[i, j].element;
                    if (element != null)
                    {
                        if (element.power != TypePower.NO_POWER)
                        {
                            if (numberPowers.ContainsKey(element.power))
                                numberPowers[element.power] = numberPowers[element.power] + 1;
                            else
                                numberPowers.Add(element.power, 1);
                        }
                    }
                    this.field[ij].applyConfigs(field.boxes[i,j],false);
                }
            }
        }
        
        /// <summary>
        /// Adds stepMatch to result, then scans the other remaining steps and nulls those it
        /// absorbs into result. A step is absorbed whenever it or stepMatch is a combo, or either
        /// action element has BOOSTER_SUPER. A child step is absorbed only when its direction is
        /// new for this parent; otherwise it is dropped. Steps matching none of these rules stay in
        /// the list for their own turn in the caller's loop.
        /// </summary>
        private void searchAndRemoveDuplicate(StepMatch stepMatch, List<StepMatch> steps, List<StepMatch> result)
        {
            List<Direction> directions = new List<Direction>();
            directions.Add(stepMatch.actionDirection);
            result.Add(stepMatch);
            for (int j = 0; j < steps.Count; j++)
            {
                if(steps[j] == null)
                {
                    continue;
                }

                // Combo steps are always absorbed without any direction check, because the next
                // test covers either side being a combo.
                if(stepMatch.isCombo && steps[j].isCombo)
                {
                    result.Add(steps[j]);
                    steps[j] = null;
                    continue;
                }

                if (stepMatch.isCombo || steps[j].isCombo)
                {
                    result.Add(steps[j]);
                    steps[j] = null;
                    continue;
                }
                if (stepMatch.actionElements.power == TypePower.BOOSTER_SUPER || steps[j].actionElements.power == TypePower.BOOSTER_SUPER)
                {
                    result.Add(steps[j]);
                    steps[j] = null;
                    continue;
                }
                

                // parent and child
                if (isСhildStepmatch(stepMatch, steps[j]))
                {
                    // Children are kept once per direction. If the parent moves in DIR_1, a child
                    // in DIR_1 is dropped, while a child in DIR_3 is kept and DIR_3 is recorded.
                    if (isHaveDirection(steps[j].actionDirection, directions))
                    {
                        steps[j] = null;
                        continue;
                    }
                    directions.Add(steps[j].actionDirection);
                    result.Add(steps[j]);
                    steps[j] = null;
                }
            }
        }

        /// <summary>
        /// A child is a different step whose every matched cell is also a matched cell of the
        /// parent. Comparing a step with itself gives false.
        /// </summary>
        private bool isСhildStepmatch(StepMatch parent, StepMatch child)
        {
            if (parent == child)
            {
                return false;
            }

            for (int j = 0; j < child.elements.Count; j++)
            {
                if (!isHavePosition(child.elements[j].parent.position,parent))
                {
                    return false;
                }
            }

            return true;
        }
        
        private bool isHaveDirection(Direction dir, List<Direction> listDir)
        {
            for (int i = 0; i < listDir.Count; i++)
            {
                if(dir == listDir[i])
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Compares positions with Equals against each of the step's matched cells.
        /// </summary>
        private bool isHavePosition(PVector2 pos, StepMatch step)
        {
            for (int i = 0; i < step.elements.Count; i++)
            {
                IElement element = step.elements[i];
                PVector2 ePos = element.parent.position;
                if (pos.Equals(ePos))
                {
                    return true;
                }
            }

            return false;
        }
    }
}
