/*
 * Chooses up to seven boxes on the field for a removal power and marks them busy. activation scans
 * the field once and sorts free elements into blockers, boosters and elements that advance the
 * level target. For RECIPE_SPECIAL it also collects positions along the links from each grab
 * element. Slots are then filled in a fixed priority: blockers, boosters whose own reach helps the
 * target, any other boosters, target elements, and finally random free elements. A booster's reach
 * comes from the BoosterMask that ServiceDeletionMatches returns for its power.
 */
using System.Collections.Generic;
using m3core.v3.api;
using m3core.v3.cmp;
using m3core.v3.type;
using m3core.v3.service;

namespace m3core.v3.impl.booster {
    public class BoosterSnozzcumber : APower {
        /// <summary>
        /// Number of boxes wanted per activation; every fill step only works with the slots still
        /// left below it.
        /// </summary>
        private const int NUMBER_REMOVE_ELEMENT = 7;
        
        private ServiceDeletionMatches sDeletaionMatches;
        
        public BoosterSnozzcumber (ServiceDeletionMatches sDeletaionMatches) {
            this.sDeletaionMatches = sDeletaionMatches;
        }
        
        public override void init () {
            typePower = TypePower.POWER_UP_SNOZZCUMBER;
        }
		
        public override List<PVector2> selected (ITarget target, IField field, params PVector2[] positions) {
            return null;
        }
		
        public override List<IBox> activation (ITarget target, IField field, params PVector2[] positions) {
            List<IBox> container = new List<IBox> ();
            List<IBox> blockerArray = new List<IBox> ();
            List<IBox> boosterArray = new List<IBox> ();
            List<PVector2> grabArray = new List<PVector2> ();
            List<IBox> canChangeTargetArray = new List<IBox> ();
            for (int i = 0; i < field.size.i; i++) {
                for (int j = 0; j < field.size.j; j++) {
                    IBox box = field.boxes [i, j];
                    // Grab positions are gathered before the remove check, so a grab element that
                    // cannot itself be removed still contributes the positions along its links.
                    if (isValidElementLite (box)) {
                        if (target.type == TypeTarget.RECIPE_SPECIAL && isGrabElement (box.element)) {
                            findPositionUnderGrabElement (field, box.position, grabArray);    
                        }
                        if (!box.element.property.remove) {
                            continue;
                        }
                        if (isBlocker (box.element)) {
                            blockerArray.Add (box);
                        }
                        else if (isBooster (box.element)) {
                            boosterArray.Add (box);
                        }
                        else if (target.type == TypeTarget.RECIPE && isElementRecipe (target, box.element)) {
                            canChangeTargetArray.Add (box);
                        }
                        else if (target.type == TypeTarget.CLEAR_FLOOR && isElementWithFloor (box)) {
                            canChangeTargetArray.Add (box);
                        }
                    }
                    else if (isValidSubstrate (box) && target.type == TypeTarget.CLEAR_FLOOR && isBoxWithFloor (box)) {
                        canChangeTargetArray.Add (box);
                    }
                }    
            }
            // The call order sets the priority, because each step only fills slots the earlier
            // ones left. setBoostersByTarget nulls the boosters it takes, so setBooster skips
            // them.
            setBlockers (blockerArray, container);
            setBoostersByTarget (target, field, boosterArray, grabArray, container);
            setBooster (boosterArray, container);
            setElementsByTarget (canChangeTargetArray, grabArray, container, target, field);
            // Grab positions can point at boxes already taken as boosters, so duplicates are
            // dropped by position here. The random fill that follows tops the count back up toward
            // seven.
            container = removeDuplicate (container);
            setRandomElements (field, container);
            blockerArray = null;
            boosterArray = null;
            grabArray = null;
            canChangeTargetArray = null;
            // Each chosen box is claimed through its element, or through its substrate when it has
            // no element, so later scans treat it as busy.
            for (int i = 0; i < container.Count; i++) {
                if (container [i].element != null) {
                    container [i].element.busy = true;
                }
                else if (container [i].substrate != null) {
                    container [i].substrate.busy = true;
                }
            }
            return container;
        }
        
        /// <summary>
        /// Makes at most width times height random draws, so on a 9 by 9 field it stops after 81
        /// draws even if seven boxes were not reached. Draws that hit ineligible or already chosen
        /// boxes still use up a try.
        /// </summary>
        private void setRandomElements (IField field, List<IBox> elements) {
            if (elements.Count < NUMBER_REMOVE_ELEMENT) {
                System.Random rand = new System.Random ();
                int count = 0;
                int tryI;
                int tryJ;
                while (count < field.size.i * field.size.j) {
                    count++;
                    tryI = rand.Next (0, field.size.i);
                    tryJ = rand.Next (0, field.size.j);
                    IBox box = field.getBox (tryI, tryJ);
                    if (!isValidElements (box)) {
                        continue;
                    }
                    if (elements.Exists (e => e.position.Equals (box.position))) {
                        continue;
                    }
                    elements.Add (box);
                    if (elements.Count == NUMBER_REMOVE_ELEMENT) {
                        break;    
                    }
                }      
            }
        }

        /// <summary>
        /// When all blockers fit they are added in scan order. Otherwise random indices are drawn
        /// and each pick is nulled, so drawing a used slot just draws again. Example: 10 blockers
        /// and 7 free slots give 7 distinct blockers.
        /// </summary>
        private void setBlockers (List<IBox> blockers, List<IBox> elements) {
            int numberElement = NUMBER_REMOVE_ELEMENT - elements.Count;
            if (numberElement <= 0) {
                return;
            }
            if (blockers.Count == 0) {
                return;
            }
            if (blockers.Count <= numberElement) {
                elements.AddRange (blockers);
            }
            else {
                System.Random rand = new System.Random ();
                while (true) {
                    if (numberElement <= 0) {
                        return;    
                    }
                    int i = rand.Next (0, blockers.Count);
                    if (blockers [i] == null) {
                        continue;    
                    }
                    elements.Add (blockers [i]);
                    blockers [i] = null;
                    numberElement--;
                }
            }
        }
        
        /// <summary>
        /// Takes boosters that fit the target: BOOSTER_SUPER always, every booster for HIGHT_SCORE,
        /// and for the other targets only those whose mask reach touches something the target
        /// needs. Entries that are taken are set to null in the shared list.
        /// </summary>
        private void setBoostersByTarget (ITarget target, IField field, List<IBox> boosters, List<PVector2> grabPos, List<IBox> elements) {
            int numberElement = NUMBER_REMOVE_ELEMENT - elements.Count;
            if (numberElement <= 0) {
                return;
            }
            if (boosters.Count == 0) {
                return;
            }
            for (int i = 0; i < boosters.Count; i++) {
                if (numberElement == 0) {
                    break;    
                }
                if (boosters [i].element.power == TypePower.BOOSTER_SUPER) {
                    elements.Add (boosters [i]);
                    boosters [i] = null;
                    numberElement--;
                }
                else if (target.type == TypeTarget.HIGHT_SCORE) {
                    elements.Add (boosters [i]);
                    boosters [i] = null;
                    numberElement--;
                }
                else if (target.type == TypeTarget.RECIPE) {
                    if (checkBoosterForRecipe (boosters [i], target, field)) {
                        elements.Add (boosters [i]);
                        boosters [i] = null;
                        numberElement--;    
                    }
                }
                else if (target.type == TypeTarget.CLEAR_FLOOR) {
                    if (checkBoosterForClearFloor (boosters [i], target, field)) {
                        elements.Add (boosters [i]);
                        boosters [i] = null;
                        numberElement--;    
                    }
                }
                else if (target.type == TypeTarget.RECIPE_SPECIAL) {
                    if (checkBoosterForBoots (boosters [i], grabPos, target, field)) {
                        elements.Add (boosters [i]);
                        boosters [i] = null;
                        numberElement--;    
                    }
                }
            }
        }
        
        /// <summary>
        /// Fills the remaining slots with boosters setBoostersByTarget left, in scan order,
        /// skipping the nulled entries.
        /// </summary>
        private void setBooster (List<IBox> boosters, List<IBox> elements) {
            int numberElement = NUMBER_REMOVE_ELEMENT - elements.Count;
            if (numberElement <= 0) {
                return;
            }
            if (boosters.Count == 0) {
                return;
            }
            for (int i = 0; i < boosters.Count; i++) {
                if (numberElement == 0) {
                    break;    
                }
                if (boosters [i] == null) {
                    continue;
                }
                elements.Add (boosters [i]);
                boosters [i] = null;
                numberElement--;
            }
        }
        
        private void setElementsByTarget (List<IBox> canChangeTarget, List<PVector2> posGrab, List<IBox> elements, ITarget target, IField field) {
            // For RECIPE_SPECIAL the grab positions are added in order while free slots remain,
            // skipping boxes that cannot be removed.
            int numberElement = NUMBER_REMOVE_ELEMENT - elements.Count;
            if (numberElement <= 0) {
                return;
            }
            switch (target.type) {
            // HIGHT_SCORE always finds an empty list here, because activation adds to
            // canChangeTarget only for RECIPE and CLEAR_FLOOR.
            case TypeTarget.HIGHT_SCORE:
            case TypeTarget.RECIPE:
            case TypeTarget.CLEAR_FLOOR:
                if (canChangeTarget.Count == 0) {
                    return;
                }
                if (canChangeTarget.Count <= numberElement) {
                    elements.AddRange (canChangeTarget);
                }
                else {
                    // Same random pick as setBlockers. The list is longer than the free slots, so
                    // the loop ends once every slot is used.
                    System.Random rand = new System.Random ();
                    while (true) {
                        if (numberElement <= 0) {
                            break;
                        }
                        int i = rand.Next (0, canChangeTarget.Count);
                        if (canChangeTarget [i] == null) {
                            continue;    
                        }
                        elements.Add (canChangeTarget [i]);
                        canChangeTarget [i] = null;
                        numberElement--;
                    }
                }
                break;
            case TypeTarget.RECIPE_SPECIAL:
                if (posGrab.Count == 0) {
                    return;
                }
                for (int i = 0; i < posGrab.Count; i++) {
                    if (numberElement <= 0) {
                        break;
                    }
                    IBox box = field.getBox (posGrab [i]);
                    if (!isValidElements (box)) {
                        continue;    
                    }
                    elements.Add (box);
                    numberElement--;
                }
                break;
            }
        }
        
        /// <summary>
        /// A null reach means the power has no mask or its mask could not be laid, and the booster
        /// is taken anyway. Otherwise the booster qualifies when any element in its reach has a
        /// recipe color.
        /// </summary>
        private bool checkBoosterForRecipe (IBox booster, ITarget target, IField field) {
            List<PVector2> select = getBoosterSelect (booster.element, target, field);
            if (select == null) {
                return true;    
            }
            for (int i = 0; i < select.Count; i++) {
                IBox box = field.getBox (select [i]);
                if (box == null || box.element == null) {
                    continue;
                }
                if (target.isRecipeColor (box.element.color, box.element.property.typeElement)) {
                    return true;
                }
            }
            return false;
        }
        
        /// <summary>
        /// Qualifies when any box in the booster's reach still has floor layers. A null reach
        /// counts as a match, as in checkBoosterForRecipe.
        /// </summary>
        private bool checkBoosterForClearFloor (IBox booster, ITarget target, IField field) {
            List<PVector2> select = getBoosterSelect (booster.element, target, field);
            if (select == null) {
                return true;    
            }
            for (int i = 0; i < select.Count; i++) {
                IBox box = field.getBox (select [i]);
                if (box == null) {
                    continue;    
                }
                if (box.substrate != null && box.substrate.numberLayer > 0) {
                    return true;
                }
            }
            return false;
        }
        
        /// <summary>
        /// Qualifies when the booster's reach includes any position collected along the links from
        /// a grab element.
        /// </summary>
        private bool checkBoosterForBoots (IBox booster, List<PVector2> posGrab, ITarget target, IField field) {
            List<PVector2> select = getBoosterSelect (booster.element, target, field);
            if (select == null) {
                return true;    
            }
            for (int i = 0; i < select.Count; i += 1) {
                if (posGrab.Exists (x => select [i].Equals (x))) {
                    return true;
                }    
            }
            return false;
        }

        /// <summary>
        /// Keeps the first box at each position and preserves order, so earlier, higher-priority
        /// picks win over later ones.
        /// </summary>
        private List<IBox> removeDuplicate (List<IBox> elements) {
            List<IBox> container = new List<IBox> ();
            for (int i = 0; i < elements.Count; i += 1) {
                if (container.Exists (x => x.position.Equals (elements [i].position))) {
                    continue;    
                }
                container.Add (elements [i]);
            }
            return container;
        }

        /// <summary>
        /// Lays the mask for this booster's power with its center on the booster's own box. Returns
        /// null when the service has no mask for that power.
        /// </summary>
        private List<PVector2> getBoosterSelect (IElement element, ITarget target, IField field) {
            BoosterMask booster = sDeletaionMatches.getBoosterByType (element.power);
            if (booster == null) {
                return null;
            }
            return booster.selected (target, field, element.parent.position);
        }

        private bool isGrabElement (IElement element) {
            return element.property.grab;
        }

        private bool isElementRecipe (ITarget target, IElement element) {
            return target.isRecipeColor (element.color, element.property.typeElement);
        }
        
        private bool isElementWithFloor (IBox box) {
            if (!box.element.property.impactFloor) {
                return false;
            }
            if (box.substrate != null && box.substrate.numberLayer > 0) {
                return true;
            }
            return false;
        }
        
        private bool isBoxWithFloor (IBox box) {
            return box.substrate != null && box.substrate.numberLayer > 0;
        }
        
        /// <summary>
        /// Stone, locked, freeze and plague elements count as blockers and are picked first.
        /// </summary>
        private bool isBlocker (IElement element) {
            switch (element.property.typeElement) {
            case TypeElement.STONE:
            case TypeElement.LOCKED:
            case TypeElement.FREEZE:
            case TypeElement.PLAGUE:
                return true;
            default:
                return false;
            }
        }

        private bool isBooster (IElement element) {
            return element.power != TypePower.NO_POWER;
        }

        /// <summary>
        /// An element is free when none of busy, create, active, remove or removeImpact is set.
        /// Unlike isValidElements, this check ignores the remove property and grab.
        /// </summary>
        private bool isValidElementLite (IBox box) {
            if (box.element == null) {
                return false;
            }
            IElement element = box.element;
            if (element.busy) {
                return false;
            }
            if (element.create) {
                return false;
            }
            if (element.active) {
                return false;
            }
            if (element.remove) {
                return false;
            }
            if (element.removeImpact) {
                return false;
            }
            return true;
        }
        
        private bool isValidSubstrate (IBox box) {
            if (box.element != null) {
                return false;
            }
            if (box.substrate == null) {
                return false;
            }
            return box.substrate.numberLayer > 0;
        }
        
        /// <summary>
        /// Stricter check used when filling slots: it also requires a removable element that is not
        /// a grab element.
        /// </summary>
        private bool isValidElements (IBox box) {
            if (box.element == null) {
                return false;
            }
            IElement element = box.element;
            if (element.busy) {
                return false;
            }
            if (element.create) {
                return false;
            }
            if (element.active) {
                return false;
            }
            if (element.remove) {
                return false;
            }
            if (element.removeImpact) {
                return false;
            }
            if (!element.property.remove) {
                return false;
            }
            if (element.property.grab) {
                return false;    
            }
            return true;    
        }
        
        /// <summary>
        /// Follows the main link from the grab element's tile, or the portal link's far end when
        /// there is no main link, until no link remains. HIDE tiles, empty boxes and boxes holding
        /// another grab element are passed over. Every other position is cloned and stored once.
        /// </summary>
        private void findPositionUnderGrabElement (IField field, PVector2 pos, List<PVector2> array) {
            ITile tile = field.getTile (pos);
            while (true) {
                if (tile == null) {
                    return;    
                }
                ITileLink<ITile> link = tile.findMainLink ();
                if (link == null) {
                    link = tile.findPortalLink ();
                    if (link == null) {
                        return;    
                    }
                    tile = link.linkPortal;
                }
                else {
                    tile = link.tile;
                }
                if (tile.typeTile == TypeTile.HIDE) {
                    continue;    
                }
                IBox box = field.getBox (tile);
                if (box.element == null || box.element.property.grab) {
                    continue;    
                }
                if (!array.Exists (x => x.Equals (box.position))) {
                    array.Add (box.position.Clone ());
                }
            }
        }
    }
}
