/*
 * Implements the super booster and its combos with a second element. Both public methods store the
 * field and the two elements in fields for the private helpers. They ask ServiceConnectorDesigns
 * which combo the two powers make and clear the elements again at the end. selected only lists
 * positions, while activation claims elements by setting their number to 0 and busy, and can turn
 * plain jewels into line or bomb boosters.
 */
using System.Collections.Generic;
using m3core.v3.api;
using m3core.v3.cmp;
using m3core.v3.service;
using m3core.v3.type;

namespace m3core.v3.impl.booster {
    public class BoosterSuper : APower {
        /// <summary>
        /// Set at the start of each public call so the parameterless helpers can read it; the
        /// helpers depend on that call happening first.
        /// </summary>
        private IField field;
        /// <summary>
        /// The super booster itself and the partner it was combined with. The partner's color picks
        /// the targets in the color-based combos, and both are reset to null at the end of the full
        /// path.
        /// </summary>
        private IElement centerElement;
        private IElement additionalElement;

        /// <summary>
        /// Public field that must be assigned before use; it resolves the two powers into a combo
        /// type.
        /// </summary>
        public ServiceConnectorDesigns sConnectorDesigns;

        public BoosterSuper () {
        }

        public override void init () {
        }

        public override List<PVector2> selected (ITarget target, IField field, params PVector2 [] positions) {
            this.field = field;
            if (positions != null) {
                centerElement = field.getBox (positions [0]).element;
                if (positions.Length > 1) {
                    additionalElement = field.getBox (positions [1]).element;
                }
            }
            List<PVector2> selectElements = new List<PVector2> ();
            // Without a partner, only the super booster's own position is listed.
            selectElements.Add (positions [0]);
            if (additionalElement == null) {
                return selectElements;    
            }
            selectElements.Add (positions [1]);
            TypePower typePower = sConnectorDesigns.findComboBooster (centerElement.power, additionalElement.power);
            // The lines, bomb and plain super combos all list the same color scan, while the
            // super-duper combo lists every free removable element. Any other result lists only
            // the two positions.
            switch (typePower) {
            case TypePower.COMBO_SUPER_LINES:
            case TypePower.COMBO_SUPER_BOMB:
            case TypePower.BOOSTER_SUPER:
                defaultSelect (selectElements);
                break;
            case TypePower.COMBO_SUPER_DUPER:
                selectSuperDuper (selectElements);
                break;
            }

            centerElement = null;
            additionalElement = null;
            return selectElements;
        }
        
        // main element and neighbor element
        public override List<IBox> activation (ITarget target, IField field, params PVector2 [] positions) {
            this.field = field;
            if (positions != null) {
                centerElement = field.getBox (positions [0]).element;
                if (positions.Length > 1) {
                    additionalElement = field.getBox (positions [1]).element;
                }
            }

            // The center is claimed first, so the full-field scans below skip it as busy.
            centerElement.number = 0;
            
            List<IBox> actionElements = new List<IBox> ();
            actionElements.Add (centerElement.parent);
            centerElement.busy = true;
            // When no partner position is passed, searchJewel picks a random neighbour as partner.
            // If there is none, only the center box is returned.
            if (additionalElement == null) {
                additionalElement = searchJewel (centerElement);       
            }
            if (additionalElement == null) {
                return actionElements;
            }
            additionalElement.number = 0;
            additionalElement.busy = true;
            actionElements.Add (additionalElement.parent);

            // The partner is already busy, so the scans skip it too. A combo type not handled
            // below leaves just these two boxes in the result.
            TypePower typePower = sConnectorDesigns.findComboBooster (centerElement.power, additionalElement.power);
            switch (typePower) {
            case TypePower.BOOSTER_SUPER:
                defaultAction (actionElements);
                break;
            case TypePower.COMBO_SUPER_LINES:
                actionSuperLines (actionElements);
                break;
            case TypePower.COMBO_SUPER_BOMB:
                actionSuperBomb (actionElements);
                break;
            case TypePower.COMBO_SUPER_DUPER:
                actionSuperDuper (actionElements);
                break;
            }

            centerElement = null;
            additionalElement = null;
            return actionElements;
        }

        /// <summary>
        /// Lists every free, removable, matchable element that has the partner's color, without
        /// changing any state.
        /// </summary>
        private void defaultSelect (List<PVector2> selectElements) {
            for (int i = 0; i < field.size.i; i++) {
                for (int j = 0; j < field.size.j; j++) {
                    IBox box = field.boxes [i, j];
                    if (box == null) {
                        continue;    
                    }
                    if (box.element == null) {
                        continue;
                    }
                    IElement element = box.element;
                    if (!element.property.remove) {
                        continue;
                    }
                    if (element.busy) {
                        continue;
                    }
                    if (element.create) {
                        continue;
                    }
                    if (element.active) {
                        continue;
                    }
                    if (element.remove) {
                        continue;
                    }
                    if (element.removeImpact) {
                        continue;
                    }
                    if (!element.property.match) {
                        continue;
                    }
                    if (element.color != additionalElement.color) {
                        continue;
                    }
                    selectElements.Add (box.position);
                }    
            }    
        }
        
        /// <summary>
        /// Like defaultSelect but with no color or match check, so every free removable element is
        /// listed.
        /// </summary>
        private void selectSuperDuper (List<PVector2> selectElements) {
            for (int i = 0; i < field.size.i; i++) {
                for (int j = 0; j < field.size.j; j++) {
                    IBox box = field.boxes [i, j];
                    if (box == null) {
                        continue;    
                    }
                    if (box.element == null) {
                        continue;
                    }
                    IElement element = box.element;
                    if (!element.property.remove) {
                        continue;
                    }
                    if (element.busy) {
                        continue;
                    }
                    if (element.create) {
                        continue;
                    }
                    if (element.active) {
                        continue;
                    }
                    if (element.remove) {
                        continue;
                    }
                    if (element.removeImpact) {
                        continue;
                    }
                    selectElements.Add (box.position);
                }    
            }    
        }

        /// <summary>
        /// Claims every free, removable, matchable element with the partner's color, setting number
        /// 0 and busy and flagging removeImpact.
        /// </summary>
        private void defaultAction (List<IBox> actionElements) {
            for (int i = 0; i < field.size.i; i++) {
                for (int j = 0; j < field.size.j; j++) {
                    IBox box = field.boxes [i, j];
                    if (box == null) {
                        continue;    
                    }
                    if (box.element == null) {
                        continue;
                    }
                    IElement element = box.element;
                    if (!element.property.remove) {
                        continue;
                    }
                    if (element.busy) {
                        continue;
                    }
                    if (element.create) {
                        continue;
                    }
                    if (element.active) {
                        continue;
                    }
                    if (element.remove) {
                        continue;
                    }
                    if (element.removeImpact) {
                        continue;
                    }
                    if (!element.property.match) {
                        continue;
                    }
                    if (element.color != additionalElement.color) {
                        continue;
                    }
                    element.number = 0;
                    element.busy = true;
                    element.removeImpact = true;
                    
                    actionElements.Add (box);
                }    
            }    
        }

        /// <summary>
        /// Turns each same-colored free jewel without a power into an active line booster,
        /// alternating in scan order. Example: with three plain jewels found, the first becomes
        /// horizontal, the second vertical and the third horizontal. Jewels that already hold a
        /// power are only claimed and keep it.
        /// </summary>
        private void actionSuperLines (List<IBox> actionElements) {
            bool flag = false;
            for (int i = 0; i < field.size.i; i++) {
                for (int j = 0; j < field.size.j; j++) {
                    IBox box = field.boxes [i, j];
                    if (box == null) {
                        continue;    
                    }
                    if (box.element == null) {
                        continue;
                    }
                    IElement element = box.element;
                    if (box.position.Equals (additionalElement.parent.position)) {
                        continue;    
                    }
                    if (!element.property.remove) {
                        continue;
                    }
                    if (element.busy) {
                        continue;
                    }
                    if (element.create) {
                        continue;
                    }
                    if (element.active) {
                        continue;
                    }
                    if (element.remove) {
                        continue;
                    }
                    if (element.removeImpact) {
                        continue;
                    }
                    if (!element.property.match || element.property.typeElement != TypeElement.JEWEL) {
                        continue;
                    }
                    if (element.color != additionalElement.color) {
                        continue;
                    }
                    element.number = 0;
                    element.busy = true;
                    if (element.power == TypePower.NO_POWER) {
                        element.active = true;
                        element.power = flag ? TypePower.BOOSTER_LINE_VERTICAL : TypePower.BOOSTER_LINE_HORIZONTAL;
                        flag = !flag;
                    }
                    
                    actionElements.Add (box);
                }    
            }    
        }
        
        /// <summary>
        /// Same color scan as actionSuperLines, but plain jewels become active 3x3 bombs with
        /// numberLayer set to 2, while jewels with a power are claimed unchanged.
        /// </summary>
        private void actionSuperBomb (List<IBox> actionElements) {
            for (int i = 0; i < field.size.i; i++) {
                for (int j = 0; j < field.size.j; j++) {
                    IBox box = field.boxes [i, j];
                    if (box == null) {
                        continue;    
                    }
                    if (box.element == null) {
                        continue;
                    }
                    if (box.position.Equals (additionalElement.parent.position)) {
                        continue;    
                    }
                    IElement element = box.element;
                    if (!element.property.remove) {
                        continue;
                    }
                    if (element.busy) {
                        continue;
                    }
                    if (element.create) {
                        continue;
                    }
                    if (element.active) {
                        continue;
                    }
                    if (element.remove) {
                        continue;
                    }
                    if (element.removeImpact) {
                        continue;
                    }
                    if (!element.property.match || element.property.typeElement != TypeElement.JEWEL) {
                        continue;
                    }
                    if (element.color != additionalElement.color) {
                        continue;
                    }
                    element.number = 0;
                    element.busy = true;
                    if (element.power != TypePower.NO_POWER) {
                        actionElements.Add (box);
                    }
                    else {
                        element.power = TypePower.BOOSTER_BOMB_3x3;
                        element.property.numberLayer = 2;
                        element.active = true;
                        actionElements.Add (box);
                    }    
                }    
            }    
        }
        
        /// <summary>
        /// Strips the partner's power first, then claims every free removable element on the field
        /// regardless of color or match, flagging removeImpact.
        /// </summary>
        private void actionSuperDuper (List<IBox> actionElements) {
            additionalElement.power = TypePower.NO_POWER;
            for (int i = 0; i < field.size.i; i++) {
                for (int j = 0; j < field.size.j; j++) {
                    IBox box = field.boxes [i, j];
                    if (box == null) {
                        continue;    
                    }
                    if (box.element == null) {
                        continue;
                    }
                    IElement element = box.element;
                    if (!element.property.remove) {
                        continue;
                    }
                    if (element.busy) {
                        continue;
                    }
                    if (element.create) {
                        continue;
                    }
                    if (element.active) {
                        continue;
                    }
                    if (element.remove) {
                        continue;
                    }
                    if (element.removeImpact) {
                        continue;
                    }
                    element.number = 0;
                    element.busy = true;
                    element.removeImpact = true;

                    
                    actionElements.Add (box);
                }    
            }    
        }
        
        /// <summary>
        /// Candidates are neighbours reached over links marked move whose element is free,
        /// matchable and a JEWEL or TROGGLEHUMPERS. One is chosen uniformly at random, or null is
        /// returned when none qualify.
        /// </summary>
        private IElement searchJewel (IElement center) {
            System.Random rand = new System.Random ();
            List<IElement> elements = new List<IElement> ();
            ITile tile = field.getTile (center.parent);
            if (tile == null || tile.links == null) {
                return null;    
            }
            foreach (ITileLink<ITile> tileLink in tile.links) {
                if (tileLink == null || !tileLink.move) {
                    continue;
                }
                IBox box = field.getBox (tileLink.tile);
                if (box == null || box.element == null) {
                    continue;
                }
                IElement element = box.element;
                if (element.busy) {
                    continue;
                }
                if (element.create) {
                    continue;
                }
                if (element.active) {
                    continue;
                }
                if (element.remove) {
                    continue;
                }
                if (element.removeImpact) {
                    continue;
                }
                if (!element.property.match) {
                    continue;
                }
                if (element.property.typeElement != TypeElement.JEWEL && element.property.typeElement != TypeElement.TROGGLEHUMPERS) {
                    continue;
                }
                elements.Add (element);
            }
            if (elements.Count > 0) {
                return elements [rand.Next (0, elements.Count)];    
            }
            return null;
        }
    }
}
