/*
 * Analyses one resolved match step on the board and condenses it into flags and counts: which
 * boosters take part, how many blockers of each type will go, and how many removed elements count
 * toward the level target. All the work happens in the constructor. It runs its phases in a fixed
 * order over shared scratch lists, then drops those lists so only the summary fields remain.
 * Booster effects are estimated by asking the core's deletion abilities which cells they select
 * and walking those cells. Blocker and target positions are recorded as they are counted, so a
 * cell reached twice is counted once. hasPoint and isActivePoint let callers test cells against
 * the stored match.
 */
using m3core.v3.api;
using m3core.v3.cmp;
using m3core.v3.type;
using System.Collections.Generic;

namespace m3core.v3.game.cmp {
    public class StepMatchInfo {

        public bool isCombo; // комбинация элементов двух
        public bool isHaveBooster; // произошла активация буста
        public bool isMatchOfBooster; // матч с создани буста
        public bool isChangeTarget; // элемент на который может повлиять цель
        public bool isSuperBooster; // Взаимодействие с супер бустом
        public bool isClusterBooster; // Взаимодействие с кластер бустом
        public bool isMatchOfSuperBooster; // Матч 5 в пенале
        public bool isSuperBoosterCombo; // супер объект с другим бустом
        public bool isSuperDuperCombo; // Супер и супер
        public bool isRemoveBlocker;
        public bool isChainBooster; // Цепречия бустеов

        public int sizeCluster; // размер кластера

        public TypeMatchShape typeMatch; // тип матч
        /// <summary>
        /// Filled by findBoosterElements with powered elements from the match and from the cell
        /// beside the action element. It is null when none was found, and always null once the
        /// constructor returns.
        /// </summary>
        public List<IElement> boosterElements; // Если бустеры несколько то список будет

        public Dictionary<TypeElement, int> numberBlockers; // список количества блокер которые будут удалены
        public int numberChangeTarget; // Количество томый которые повлияли на цель


        private List<PVector2> blockersPositions; // позиции котронны не считались если они параха или биржа
        private List<PVector2> elementTargetPositions; // позиции для не подсчета целей если элементы под нами останутся
        /// <summary>
        /// Used only for RECIPE_SPECIAL. Its first entries are the cells holding grab elements, and
        /// later ones are the cells found by walking links from them. An entry is overwritten with
        /// (-1,-1) once matched, so each cell counts once.
        /// </summary>
        private List<PVector2> positionUnderTheBoots;

        public StepMatch stepMatch;

        /// <summary>
        /// Leaves every field at its default; the lists are null, so none of the private analysis
        /// can run on an instance built this way.
        /// </summary>
        public StepMatchInfo() {

        }


        /// <summary>
        /// The phases depend on this order. RECIPE_SPECIAL cells must exist before any target
        /// counting. findBoosterElements sets isSuperBooster, isClusterBooster, isHaveBooster and
        /// boosterElements, which the later phases read. The super and cluster passes come last.
        /// </summary>
        public StepMatchInfo(StepMatch stepMatch, CoreLogic core) {
            this.stepMatch = stepMatch;

            isCombo = stepMatch.isCombo;
            isMatchOfBooster = stepMatch.isBooster;
            typeMatch = stepMatch.typeMatch;
            // Only MASK_MATCH5_HOR sets this flag.
            isMatchOfSuperBooster = (typeMatch == TypeMatchShape.MASK_MATCH5_HOR); // матч 5 элементов в ряд или в столбик
            // Seeded from the action element; findBoosterElements may also set it from the
            // neighbouring cell or a match element.
            isClusterBooster = (stepMatch.actionElements.power == TypePower.BOOSTER_CLUSTER_BOMB); // Матч кластер и мы выбили
            
            numberBlockers = new Dictionary<TypeElement, int>();
            numberChangeTarget = 0;

            blockersPositions = new List<PVector2>();
            positionUnderTheBoots = new List<PVector2>();
            elementTargetPositions = new List<PVector2>();

            findPositionUnderTherBooster(core);

            findBoosterElements(core);

            findChainBoosterReaction(core);
            
            considerationOfActivationSuperBooster(core);
            considerationOfActivationClusterBooster(core);
            
            // From here on, only the flags, counts, numberBlockers and stepMatch are meaningful.
            blockersPositions = null;
            positionUnderTheBoots = null;
            elementTargetPositions = null;
            boosterElements = null;
        }

        public bool hasPoint(PVector2 point) {
            return stepMatch.hasPoint(point);
        }

        /// <summary>
        /// Tests whether the two points are the action element's cell and its neighbour against
        /// actionDirection. It also tests whether their elements' colours and powers pair with
        /// those two elements. Each of the three pairings (position, colour, power) may hold in
        /// either order, and each is checked on its own. Returns false when the neighbour cell is
        /// missing or empty.
        /// </summary>
        public bool isActivePoint(PVector2 pointA, PVector2 pointB, IField field) {
            IElement elementA = field.getBox(pointA).element;
            IElement elementB = field.getBox(pointB).element;
            IElement elementActionStepMatch = stepMatch.actionElements;
            IElement element = null;
            PVector2 posActionElement = elementActionStepMatch.parent.position;
            PVector2 anitherDirection = field.getPositionByDirectionRect(field.reverDirectionForRectField(stepMatch.actionDirection), posActionElement);
            element = field.getBox(anitherDirection) != null ? field.getBox(anitherDirection).element : null;

            if(elementActionStepMatch == null || element == null) {
                return false;
            }

            return (((elementA.color == elementActionStepMatch.color && elementB.color == element.color) || (elementB.color == elementActionStepMatch.color && elementA.color == element.color)) &&
                    ((elementA.power == elementActionStepMatch.power && elementB.power == element.power) || (elementB.power == elementActionStepMatch.power && elementA.power == element.power)) &&
                    ((pointA.Equals(posActionElement) && pointB.Equals(anitherDirection)) || (pointA.Equals(anitherDirection) && pointB.Equals(posActionElement))));
        }



        /// <summary>
        /// Largest per-type blocker count, or -1 when none were counted; for example, {STONE: 2,
        /// FREEZE: 5} gives 5.
        /// </summary>
        public int getMaxBlocker() {
            int max = -1;
            foreach (KeyValuePair<TypeElement, int> blocker in numberBlockers) {
                if(max == -1) {
                    max = blocker.Value;
                    continue;
                }
                if(max < blocker.Value) {
                    max = blocker.Value;
                }
            }
            return max;
        }


        /// <summary>
        /// Visits the cell next to the action element along actionDirection, then the match
        /// elements from index 1 on; element 0 is not visited in the loop.
        /// </summary>
        private void findBoosterElements(CoreLogic core) {
            boosterElements = new List<IElement>();
            PVector2 pos = stepMatch.actionElements.parent.position;
            pos = core.field.getPositionByDirectionRect(stepMatch.actionDirection, pos);

            IBox box = core.field.getBox(pos);
            //Здесь проверяем блокеров вокруг элемента
            if (box != null && box.element != null) {
                grabBlockerAroundElement(core, box.element);
                tryChangeTarget(core, box.element);
                // A powered neighbour is recorded as a booster and sets the super or cluster flag
                // that the later passes read.
                if (box.element.power != TypePower.NO_POWER) {
                    if (box.element.power == TypePower.BOOSTER_SUPER) {
                        isSuperBooster = true;
                    }
                    if(box.element.power == TypePower.BOOSTER_CLUSTER_BOMB) {
                        isClusterBooster = true;
                    }
                    boosterElements.Add(box.element);
                }
            }

            // A powered element is counted toward the target and listed as a booster. Otherwise a
            // blocker is counted once per cell, and any other element goes to the target check.
            for (int s = 1; s < stepMatch.elements.Count; s++) {
                grabBlockerAroundElement(core, stepMatch.elements[s]);
                if (stepMatch.elements[s].power != TypePower.NO_POWER) {
                    if (stepMatch.elements[s].power == TypePower.BOOSTER_SUPER) {
                        isSuperBooster = true;
                    }
                    if(stepMatch.elements[s].power == TypePower.BOOSTER_CLUSTER_BOMB) {
                        isClusterBooster = true;
                    }
                    tryChangeTarget(core, stepMatch.elements[s]);
                    boosterElements.Add(stepMatch.elements[s]);
                    continue;
                }
                // isBlocker is tested first because findBlockerPosition records the cell as a side
                // effect; together they count each blocker cell once.
                if(isBlocker(stepMatch.elements[s]) && !findBlockerPosition(stepMatch.elements[s].parent.position)) {
                    isRemoveBlocker = true;
                    addBlocker(stepMatch.elements[s]);
                }
                else {
                    tryChangeTarget(core, stepMatch.elements[s]);
                }
            }
            // An empty list becomes null; the only later loop over it is guarded by isHaveBooster.
            if(boosterElements.Count == 0) {
                boosterElements = null;
            }
            else {
                isHaveBooster = true;
            }

            // When a combo involves a super booster, the first two match elements decide the kind.
            // Two super boosters set both combo flags. A super booster with any other power sets
            // only isSuperBoosterCombo. A super booster with a plain element sets neither.
            if(isCombo && isSuperBooster) {
                TypePower typeA = stepMatch.elements[0].power;
                TypePower typeB = stepMatch.elements[1].power;
                if(typeA == TypePower.BOOSTER_SUPER && typeB == TypePower.BOOSTER_SUPER) {
                    isSuperBoosterCombo = true;
                    isSuperDuperCombo = true;
                }
                else if(typeA == TypePower.BOOSTER_SUPER && typeB != TypePower.NO_POWER || typeB == TypePower.BOOSTER_SUPER && typeA != TypePower.NO_POWER) {
                    isSuperBoosterCombo = true;
                }
            }
        }

        /// <summary>
        /// Runs each found booster's reach. Those calls do not recurse into powered cells they hit;
        /// they only set isChainBooster.
        /// </summary>
        private void findChainBoosterReaction(CoreLogic core) {
            if(!isHaveBooster) {
                return;
            }
            for(int i=0;i< boosterElements.Count; i++) {
                considerationOfActivationOfTheBooster(core, boosterElements[i]);
            }
        }

        /// <summary>
        /// Asks the super ability for its cells, passing the super element's position first, then
        /// hands the cells to the handler for the partner's power. A partner not listed here, such
        /// as a cluster bomb, leaves this pass doing nothing; the cluster pass handles it.
        /// </summary>
        private void considerationOfActivationSuperBooster(CoreLogic core) {
            if(!isSuperBooster) {
                return;
            }
            // Reads the first two match elements, so the match must hold at least two.
            TypePower b1 = stepMatch.elements[0].power;
            TypePower b2 = stepMatch.elements[1].power;

            List<PVector2> selected = null;
            if(b1 == TypePower.BOOSTER_SUPER) {
                selected = core.sDeletionMatches.boosterSuper.selected(core.target, core.field, new PVector2[] { stepMatch.elements[0].parent.position, stepMatch.elements[1].parent.position });
            }
            else if(b2 == TypePower.BOOSTER_SUPER) {
                selected = core.sDeletionMatches.boosterSuper.selected(core.target, core.field, new PVector2[] { stepMatch.elements[1].parent.position, stepMatch.elements[0].parent.position });
            }
            if(selected == null) {
                return;
            }
            if (b1 == TypePower.BOOSTER_SUPER && b2 == TypePower.BOOSTER_SUPER) {
                considerationOfActionSuperDuper(core, selected);
                return;
            }
            // && binds tighter than ||, so each test reads as (b1 is super and b2 is X) or (b2 is
            // super and b1 is X).
            if(b1 == TypePower.BOOSTER_SUPER && (b2 == TypePower.BOOSTER_LINE_HOR || b2 == TypePower.BOOSTER_LINE_VER) ||
                b2 == TypePower.BOOSTER_SUPER && (b1 == TypePower.BOOSTER_LINE_HOR || b1 == TypePower.BOOSTER_LINE_VER)) {
                considerationOfActionSuperLine(core, selected);
                return;
            }
            if(b1 == TypePower.BOOSTER_SUPER && b2 == TypePower.BOOSTER_BOMB_3x3 || b2 == TypePower.BOOSTER_SUPER && b1 == TypePower.BOOSTER_BOMB_3x3) {
                considerationOfActionSuperBomb(core, selected);
                return;
            }
            if(b1 == TypePower.BOOSTER_SUPER && b2 == TypePower.NO_POWER || b2 == TypePower.BOOSTER_SUPER && b1 == TypePower.NO_POWER) {
                considerationOfActionSuperDefault(core, selected);
                return;
            }
        }
        /// <summary>
        /// Mirrors the super pass for cluster bombs, with the cluster element's position passed
        /// first. A cluster bomb paired with a super booster goes to
        /// considerationOfActionSuperCluster.
        /// </summary>
        private void considerationOfActivationClusterBooster(CoreLogic core) {
            if (!isClusterBooster) {
                return;
            }
            TypePower b1 = stepMatch.elements[0].power;
            TypePower b2 = stepMatch.elements[1].power;

            List<PVector2> selected = null;
            if (b1 == TypePower.BOOSTER_CLUSTER_BOMB) {
                selected = core.sDeletionMatches.boosterClusterBoomb.selected(core.target, core.field, new PVector2[] { stepMatch.elements[0].parent.position, stepMatch.elements[1].parent.position });
            }
            else if (b2 == TypePower.BOOSTER_CLUSTER_BOMB) {
                selected = core.sDeletionMatches.boosterClusterBoomb.selected(core.target, core.field, new PVector2[] { stepMatch.elements[1].parent.position, stepMatch.elements[0].parent.position });
            }

            if (selected == null) {
                return;
            }

            // Counts the selected cells except the first entry, which the loops starting at index
            // 1 also skip; for example, 6 cells give sizeCluster 5.
            this.sizeCluster = selected.Count - 1;

            // A lone cluster bomb and a pair of cluster bombs are both resolved cell by cell, like
            // a lone super booster.
            if (b1 == TypePower.BOOSTER_CLUSTER_BOMB && b2 == TypePower.NO_POWER || b2 == TypePower.BOOSTER_CLUSTER_BOMB && b1 == TypePower.NO_POWER) {
                considerationOfActionSuperDefault(core, selected);
                return;
            }
            if (b1 == TypePower.BOOSTER_CLUSTER_BOMB && b2 == TypePower.BOOSTER_LINE_HOR || b2 == TypePower.BOOSTER_CLUSTER_BOMB && b1 == TypePower.BOOSTER_LINE_HOR) {
                considerationOfActionClusterBooster(core, selected, TypePower.BOOSTER_LINE_HOR);
                return;
            }
            if (b1 == TypePower.BOOSTER_CLUSTER_BOMB && b2 == TypePower.BOOSTER_LINE_VER || b2 == TypePower.BOOSTER_CLUSTER_BOMB && b1 == TypePower.BOOSTER_LINE_VER) {
                considerationOfActionClusterBooster(core, selected, TypePower.BOOSTER_LINE_VER);
                return;
            }
            if (b1 == TypePower.BOOSTER_CLUSTER_BOMB && b2 == TypePower.BOOSTER_BOMB_3x3 || b2 == TypePower.BOOSTER_CLUSTER_BOMB && b1 == TypePower.BOOSTER_BOMB_3x3) {
                considerationOfActionClusterBooster(core, selected, TypePower.BOOSTER_BOMB_3x3);
                return;
            }
            if (b1 == TypePower.BOOSTER_CLUSTER_BOMB && b2 == TypePower.BOOSTER_CLUSTER_BOMB) {
                considerationOfActionSuperDefault(core, selected);
                return;
            }
            if(b1 == TypePower.BOOSTER_CLUSTER_BOMB && b2 == TypePower.BOOSTER_SUPER || b2 == TypePower.BOOSTER_CLUSTER_BOMB && b1 == TypePower.BOOSTER_SUPER) {
                considerationOfActionSuperCluster(core, selected);
                return;
            }
        }

        /// <summary>
        /// Visits every selected cell and gathers the blockers around it. The cell itself is then
        /// counted once as a blocker. If it is powered instead, it sets isChainBooster and has its
        /// own reach counted. Any other cell goes to the target check.
        /// </summary>
        private void considerationOfActionSuperDefault(CoreLogic core, List<PVector2> selected) {
            for (int i = 0; i < selected.Count; i++) {
                IBox box = core.field.getBox(selected[i]);
                grabBlockerAroundElement(core, box.element);
                if(isBlocker(box.element) && !findBlockerPosition(box.position)) {
                    isRemoveBlocker = true;
                    addBlocker(box.element);
                }
                else if (box.element.power != TypePower.NO_POWER){
                    isChainBooster = isChainBooster || (box.element.power != TypePower.NO_POWER);
                    tryChangeTarget(core, box.element);
                    considerationOfActivationOfTheBooster(core, box.element);
                }
                else {
                    tryChangeTarget(core, box.element);
                }
            }
        }

        /// <summary>
        /// Counts each selected cell once, as a blocker or toward the target. Powered cells are not
        /// expanded, and no blockers are gathered around them.
        /// </summary>
        private void considerationOfActionSuperDuper(CoreLogic core, List<PVector2> selected) {
            isChainBooster = true;
            for (int i = 0; i < selected.Count; i++) {
                IBox box = core.field.getBox(selected[i]);
                if (isBlocker(box.element) && !findBlockerPosition(box.position)) {
                    isRemoveBlocker = true;
                    addBlocker(box.element);
                }
                else {
                    tryChangeTarget(core, box.element);
                }
            }
        }

        /// <summary>
        /// Every plain selected cell acts as a line booster, alternating and starting with
        /// horizontal: the first plain cell is HOR, the second VER, the third HOR again. Powered
        /// cells keep their own power.
        /// </summary>
        private void considerationOfActionSuperLine(CoreLogic core, List<PVector2> selected) {
            isChainBooster = true;
            bool isHor = false;
            TypePower type = TypePower.BOOSTER_LINE_HOR;
            for (int i = 0; i < selected.Count; i++) {
                IBox box = core.field.getBox(selected[i]);
                tryChangeTarget(core, box.element);
                if(box.element.power == TypePower.NO_POWER) {
                    type = isHor ? TypePower.BOOSTER_LINE_VER : TypePower.BOOSTER_LINE_HOR;
                    isHor = !isHor;
                    considerationOfActivationOfTheBooster(core, selected[i], type);
                }
                else {
                    considerationOfActivationOfTheBooster(core, selected[i], box.element.power);
                }
            }
        }

        /// <summary>
        /// Starts at index 1, skipping the first selected cell, and tries a cluster-bomb reach from
        /// each of the others.
        /// </summary>
        private void considerationOfActionSuperCluster(CoreLogic core, List<PVector2> selected) {
            isChainBooster = true;
            TypePower type = TypePower.BOOSTER_CLUSTER_BOMB;
            for (int i = 1; i < selected.Count; i++) {
                IBox box = core.field.getBox(selected[i]);
                tryChangeTarget(core, box.element);
                considerationOfActivationOfTheBooster(core, selected[i], type);
            }
        }

        /// <summary>
        /// Plain cells take the partner's power (a line or a 3x3 bomb), and powered cells use their
        /// own. The reach is computed only while isHaveBooster is set, because the gate in
        /// considerationOfActivationOfTheBooster requires it.
        /// </summary>
        private void considerationOfActionClusterBooster(CoreLogic core, List<PVector2> selected, TypePower power) {
            isChainBooster = true;
            for (int i = 0; i < selected.Count; i++) {
                IBox box = core.field.getBox(selected[i]);
                tryChangeTarget(core, box.element);
                if(box.element.power == TypePower.NO_POWER) {
                    considerationOfActivationOfTheBooster(core, selected[i], power);
                    continue;
                }
                considerationOfActivationOfTheBooster(core, selected[i], box.element.power);
            }
        }


        /// <summary>
        /// Same as considerationOfActionClusterBooster, with the 3x3 bomb as the power given to
        /// plain cells.
        /// </summary>
        private void considerationOfActionSuperBomb(CoreLogic core, List<PVector2> selected) {
            isChainBooster = true;
            for (int i = 0; i < selected.Count; i++) {
                IBox box = core.field.getBox(selected[i]);
                tryChangeTarget(core, box.element);
                if (box.element.power == TypePower.NO_POWER) {
                    considerationOfActivationOfTheBooster(core, selected[i], TypePower.BOOSTER_BOMB_3x3);
                    continue;
                }
                considerationOfActivationOfTheBooster(core, selected[i], box.element.power);
            }
        }


        /// <summary>
        /// Uses the element's own cell and power.
        /// </summary>
        private void considerationOfActivationOfTheBooster(CoreLogic core, IElement element) {
            considerationOfActivationOfTheBooster(core, element.parent.position, element.power);
        }

        /// <summary>
        /// Chooses the ability. A combo with no super or cluster booster uses the combined type of
        /// the first two match elements, anchored at the second element's cell, whatever pos and
        /// power were passed. Otherwise, a line or 3x3 power, or any power when no super or cluster
        /// booster is involved, needs isHaveBooster. Any other case, such as a super power during a
        /// super pass, yields no ability and counts nothing.
        /// </summary>
        private void considerationOfActivationOfTheBooster(CoreLogic core, PVector2 pos, TypePower power) {
            APower abilities = null;
            if (isCombo && !isSuperBooster && !isClusterBooster) {
                TypePower type = core.getTypeComboBoosterByElemets(stepMatch.elements[0], stepMatch.elements[1]);
                abilities = core.sDeletionMatches.getBoosterByType(type);
                pos = stepMatch.elements[1].parent.position;
            }
            else if (isHaveBooster && (power == TypePower.BOOSTER_LINE_HOR || power == TypePower.BOOSTER_LINE_VER || power == TypePower.BOOSTER_BOMB_3x3 || !isSuperBooster && !isClusterBooster)) {
                abilities = core.sDeletionMatches.getBoosterByType(power);
            }
            if(abilities == null) {
                return;
            }
            // Cells from index 1 on are counted. The match's own cells and empty cells are
            // skipped, and a powered cell that is hit only sets isChainBooster; it is not expanded
            // further.
            List<PVector2> selected = abilities.selected(core.target, core.field, new PVector2[] { pos });
            if (selected != null && selected.Count > 1) {
                for (int i = 1; i < selected.Count; i++) {
                    PVector2 point = selected[i];
                    if (isPositionStepMatch(point)) {
                        continue;
                    }
                    IBox box = core.field.getBox(point);
                    if (box == null || box.element == null) {
                        continue;
                    }

                    // When findChainBoosterReaction passes several boosters of a plain combo, this
                    // same anchored reach is walked again each time. The recorded blocker and
                    // target positions keep those repeats from adding to the counts.
                    if (isBlocker(box.element) && !findBlockerPosition(box.position)) {
                        isRemoveBlocker = true;
                        addBlocker(box.element);
                    }
                    else {
                        tryChangeTarget(core, box.element);
                    } 
                    isChainBooster = isChainBooster || (box.element.power != TypePower.NO_POWER);
                }
                return;
            }
        }

        /// <summary>
        /// Counts impact blockers on non-hidden linked neighbours, once each. The super combo flags
        /// are only ever set together with isCombo, which already returns early. So gathering is
        /// skipped for any combo, for a shapeless match, or once isSuperBooster is set. Within
        /// findBoosterElements' loop, this means a super booster already seen stops the gathering
        /// for later elements.
        /// </summary>
        private void grabBlockerAroundElement(CoreLogic core, IElement element) {

            if (isSuperBooster && !isSuperBoosterCombo && !isSuperDuperCombo || isCombo || typeMatch == TypeMatchShape.NONE) {
                return;
            }
            ITile tile = core.field.getTile(element.parent);
            for (int l = 0; l < tile.links.Length; l++) {
                if (tile.links[l] == null) {
                    continue;
                }
                ITile t = tile.links[l].tile;
                if (t.typeTile == TypeTile.HIDE) {
                    continue;
                }
                IBox b = core.field.getBox(t);
                // isImpactBlocker leaves out LOCKED. A locked neighbour is therefore not counted
                // here, only when it is itself in the match or in a reach.
                if (isImpactBlocker(b.element) && !findBlockerPosition(b.position)) {
                    isRemoveBlocker = true;
                    addBlocker(b.element);
                }
            }
        }

        /// <summary>
        /// Counts an element toward the level target at most once per cell. What qualifies depends
        /// on the target type, and target types not listed count nothing.
        /// </summary>
        private void tryChangeTarget(CoreLogic core, IElement element) {
            if(element == null) {
                return;
            }
            if(isFindElementTargetPos(element.parent.position)) {
                return;
            }

            switch (core.target.type) {
                case TypeTarget.HIGHT_SCORE:
                    addToTarget(TypeTarget.HIGHT_SCORE, element);
                    break;
                case TypeTarget.RECIPE:
                    if (core.target.isRecipeColor(element.color, element.property.typeElement)) {
                        addToTarget(TypeTarget.RECIPE, element);
                    }
                    break;
                case TypeTarget.CLEAR_FLOOR:
                    // Only jewels standing on a substrate with layers left count for CLEAR_FLOOR.
                    if (element.property.typeElement == TypeElement.JEWEL && element.parent.substrate != null && element.parent.substrate.numberLayer > 0) {
                        addToTarget(TypeTarget.CLEAR_FLOOR, element);
                    }
                    break;
                case TypeTarget.RECIPE_SPECIAL:
                    // Consumes the matching entry, so each cell under a grab element counts once.
                    if(tryFindPositionBoots(element.parent.position)) {
                        addToTarget(TypeTarget.RECIPE_SPECIAL, element);
                    }
                    break;
            }
        }

        /// <summary>
        /// Builds the list of cells that count for the RECIPE_SPECIAL goal, starting from every
        /// cell with a grab element.
        /// </summary>
        private void findPositionUnderTherBooster(CoreLogic core) {
            if (core.target.type != TypeTarget.RECIPE_SPECIAL) {
                return;
            }
            List<ITile> tiles = new List<ITile>();
            // Grab cells are added first, so they occupy the first tiles.Count entries of
            // positionUnderTheBoots before the walk appends more.
            for(int i=0;i< core.field.size.i; i++) {
                for(int j = 0; j < core.field.size.j; j++) {
                    IBox box = core.field.boxes[i, j];
                    if(box.element == null || !box.element.property.grab) {
                        continue;
                    }
                    tiles.Add(core.field.tiles[i, j]);
                    positionUnderTheBoots.Add(PVector2.create(i, j));
                }
            }
            for(int i=0;i< tiles.Count; i++) {
                grabPositionUnderTheBoots(core, tiles[i]);
            }
            // Those first entries are then set to (-1,-1), which the 0-based scan never produces,
            // so the grab cells themselves never match.
            for (int i = 0; i < tiles.Count; i++) {
                positionUnderTheBoots[i].setValue(-1, -1);
            }
        }

        /// <summary>
        /// Follows the main link from tile to tile, jumping through a portal link when there is no
        /// main link, and stops when neither exists. Hidden tiles, empty cells and grab cells are
        /// passed over while the walk continues; every other cell is added once.
        /// </summary>
        private void grabPositionUnderTheBoots(CoreLogic core, ITile tile) {
            while (true) {

                if (tile == null) {
                    return;
                }
                ITileLink<ITile> t = tile.findMainLink();
                if (t == null) {
                    t = tile.findPortalLink();
                    if (t != null) {
                        tile = t.linkPortal;
                    }
                    else {
                        return;
                    }
                }
                else {
                    tile = t.tile;
                }

                if (tile.typeTile == TypeTile.HIDE) {
                    continue;
                }
                IBox box = core.field.getBox(tile);
                if (box.element == null || box.element.property.grab) {
                    continue;
                }
                if(!isFindPositionUnderTheBoots(box.position)) {
                    positionUnderTheBoots.Add(box.position.Clone());
                }
            }
        }



        /// <summary>
        /// Tallies per element type; for example, two STONE and one FREEZE give {STONE: 2, FREEZE:
        /// 1}.
        /// </summary>
        private void addBlocker(IElement element) {
            if (numberBlockers.ContainsKey(element.property.typeElement)) {
                numberBlockers[element.property.typeElement]++;
                return;
            }
            numberBlockers.Add(element.property.typeElement, 1);
        }

        /// <summary>
        /// Records the position so that tryChangeTarget skips this cell afterwards.
        /// </summary>
        private void addToTarget(TypeTarget type, IElement element) {
            isChangeTarget = true;
            numberChangeTarget++;
            elementTargetPositions.Add(element.parent.position);
        }




        /// <summary>
        /// Linear check against the match's own cells, used to keep a booster's reach from
        /// recounting them.
        /// </summary>
        private bool isPositionStepMatch(PVector2 pos) {
            for (int i = 0; i < stepMatch.elements.Count; i++) {
                if (pos.Equals(stepMatch.elements[i].parent.position)) {
                    return true;
                }
            }
            return false;
        }

        private bool isFindElementTargetPos(PVector2 pos) {
            for(int i = 0; i < elementTargetPositions.Count; i++) {
                if(elementTargetPositions[i].Equals(pos)) {
                    return true;
                }
            }
            return false;
        }


        private bool isFindPositionUnderTheBoots(PVector2 pos) {
            for (int i = 0; i < positionUnderTheBoots.Count; i++) {
                if (positionUnderTheBoots[i].Equals(pos)) {
                    return true;
                }
            }
            return false;
        }

        private bool tryFindPositionBoots(PVector2 pos) {
            for (int i = 0; i < positionUnderTheBoots.Count; i++) {
                if (positionUnderTheBoots[i].Equals(pos)) {
                    positionUnderTheBoots[i].setValue(-1, -1);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Not a pure lookup: an unseen position is recorded and false is returned. The first call
        /// for a cell therefore gives false, and later calls give true.
        /// </summary>
        private bool findBlockerPosition(PVector2 pos) {
            for (int i = 0; i < blockersPositions.Count; i++) {
                if (blockersPositions[i].Equals(pos)) {
                    return true;
                }
            }
            blockersPositions.Add(pos);
            return false;
        }


        /// <summary>
        /// STONE, LOCKED, FREEZE, PLAGUE and STOPPER count as blockers; null does not.
        /// </summary>
        private bool isBlocker(IElement element) {
            if (element == null) {
                return false;
            }
            switch (element.property.typeElement) {
                case TypeElement.STONE:
                    return true;
                case TypeElement.LOCKED:
                    return true;
                case TypeElement.FREEZE:
                    return true;
                case TypeElement.PLAGUE:
                    return true;
                case TypeElement.STOPPER:
                    return true;
            }
            return false;

        }

        /// <summary>
        /// Same set without LOCKED; used only for neighbours checked by grabBlockerAroundElement.
        /// </summary>
        private bool isImpactBlocker(IElement element) {
            if (element == null) {
                return false;
            }
            switch (element.property.typeElement) {
                case TypeElement.STONE:
                    return true;
                case TypeElement.FREEZE:
                    return true;
                case TypeElement.PLAGUE:
                    return true;
                case TypeElement.STOPPER:
                    return true;
            }
            return false;
        }
    }
}
