/*
 * Describes a booster's reach as a grid of mask tiles and lays it over the playing field. init
 * fills the grid from size, and the first tile numbered 0 becomes the mask's center; it is found
 * lazily and then cached. selected and activation both start at the field tile given first in
 * positions. They walk the field and the mask in step, following each mask tile's links in the
 * same direction on the field. selected only collects positions, while activation marks elements
 * and substrates and returns their boxes.
 */
using System.Collections.Generic;
using m3core.v3.api;
using m3core.v3.cmp;
using m3core.v3.type;

namespace m3core.v3.impl.booster {
    public class BoosterMask : APower {
        /// <summary>
        /// Mask tile numbered 0 that is laid over the starting field tile. It stays null until
        /// findCenterBooster finds one, so a mask without such a tile makes both public walks
        /// return null.
        /// </summary>
        public BTile centerBooster;
        public PVector2 size;
        public BTile[,] mask;
		
        public BoosterMask () {
        }
        
        public override void init () {
            // Builds a fresh grid of size.i by size.j tiles, each holding its own coordinates, so
            // size must be set before this call.
            mask = new BTile[size.i, size.j];
            for (int i = 0; i < size.i; i++) {
                for (int j = 0; j < size.j; j++) {
                    mask[i, j] = new BTile (i, j);
                }
            }
        }
        
        public override List<PVector2> selected (ITarget target, IField field, params PVector2[] positions) {
            findCenterBooster ();
            ITile tile = field.getTile (positions [0]);
            if (centerBooster == null || tile == null) {
                return null;
            }
            List<PVector2> container = new List<PVector2> ();
            selected (container, field, tile, centerBooster);
            return container;
        }
        
        public override List<IBox> activation (ITarget target, IField field, params PVector2[] positions) {
            findCenterBooster ();
            ITile tile = field.getTile (positions [0]);
            if (centerBooster == null || tile == null) {
                return null;
            }
            IBox box = field.getBox (tile);
            if (box != null && box.element != null) {
                box.resetElementMarks ();
            }

            List<IBox> container = new List<IBox> ();
            action (container, field, tile, centerBooster);
            return container;
        }
        
        /// <summary>
        /// Recursive walk that handles the box on the current field tile and then follows every
        /// link of the mask tile, moving the field tile the same way. A branch ends when either
        /// side becomes null. Example: a center linked right to a mask tile numbered 1 gives the
        /// starting element number 0 and its right-hand neighbour number 1.
        /// </summary>
        private void action (List<IBox> container, IField field, ITile tile, BTile bTile) {
            if (tile == null || bTile == null) {
                return;
            }
            IBox box = field.getBox (tile);
            if (box != null) {
                if (box.element != null) {
                    IElement element = box.element;
                    if (element.property.remove) {
                        // Only an element no other effect has claimed is marked. removeImpact
                        // comes from impactRemove and remove is set to its opposite, so exactly
                        // one of the two holds.
                        if (!element.busy && !element.create && !element.remove && !element.removeImpact) {
                            element.busy = true;
                            element.removeImpact = impactRemove;
                            element.remove = !element.removeImpact;
                            element.number = bTile.number;
                            container.Add (box);
                        }
                        // With the power balance kept (BALANCE) a removable element that stops boosters
                        // also ends the spread along this path, even when it was already busy.
                        if (typeBalance == TypeBalancePower.BALANCE && element.property.stopsBooster) {
                            return;
                        }
                    }
                }
                else if (box.substrate != null && box.substrate.numberLayer > 0 && !box.substrate.busy) {
                    box.substrate.busy = true;
                    box.substrate.number = bTile.number;
                    container.Add (box);
                }
            }
            foreach (ITileLink<BTile> tileLink in bTile.links) {
                ITile next = null;
                // A missing field link leaves next null, which ends that branch on the next call.
                // A PORTAL_IN link is replaced by the field's own lookup from this position in
                // that direction.
                if (tile.links [(int)tileLink.direction] != null) {
                    next = tile.links [(int)tileLink.direction].tile;
                    if (tile.links [(int)tileLink.direction].type == TypeLink.PORTAL_IN) {
                        next = field.getTile (tile.position, tileLink.direction);
                    }
                }
                action (container, field, next, tileLink.tile);
            }
        }
        
        /// <summary>
        /// Same walk as action, but nothing is marked: each visited box holding an element or a
        /// substrate has a copy of its position listed, whatever the element's state.
        /// </summary>
        private void selected (List<PVector2> container, IField field, ITile tile, BTile bTile) {
            if (tile == null || bTile == null) {
                return;
            }
            IBox box = field.getBox (tile);
            if (box != null) {
                if (box.element != null || box.substrate != null) {
                    container.Add (new PVector2 (box.position));
                }
            }
            foreach (ITileLink<BTile> tileLink in bTile.links) {
                ITile next = null;
                if (tile.links [(int)tileLink.direction] != null) {
                    next = tile.links [(int)tileLink.direction].tile;
                    if (tile.links [(int)tileLink.direction].type == TypeLink.PORTAL_IN) {
                        next = field.getTile (tile.position, tileLink.direction);
                    }
                }
                selected (container, field, next, tileLink.tile);
            }
        }
        
        /// <summary>
        /// Scans row by row and keeps the first tile numbered 0. Later calls return at once, so
        /// changing mask numbers after the first use does not move the center.
        /// </summary>
        private void findCenterBooster () {
            if (centerBooster != null) {
                return;
            }
            for (int i = 0; i < size.i; i++) {
                for (int j = 0; j < size.j; j++) {
                    if (mask [i, j].number == 0) {
                        centerBooster = mask [i, j];
                        return;
                    }
                }
            }
        }
        
        public BTile getTile (ITile tile) {
            if (tile == null) {
                return null;
            }
            return getTile (tile.position);
        }
        
        public BTile getTile (PVector2 pos) {
            if (pos == null) {
                return null;
            }
            return getTile (pos.i, pos.j);
        }
        
        /// <summary>
        /// Coordinates outside the mask grid give null instead of an index error.
        /// </summary>
        public BTile getTile (int i, int j) {
            if (!isInBorder (i, j)) {
                return null;
            }
            return mask [i, j];
        }
        
        private bool isBooster (IElement element) {
            if (element == null || element.power == TypePower.NO_POWER) {
                return false;
            }
            foreach (TypePower typePower in System.Enum.GetValues(typeof(TypePower))) {
                if (typePower == TypePower.NO_POWER) {
                    continue;
                }
                if (element.power == typePower) {
                    return true;
                }
            }
            return false;
        }
        
        private bool isInBorder (PVector2 pos) {
            return isInBorder (pos.i, pos.j);
        }
        
        private bool isInBorder (int i, int j) {
            return i >= 0 && i < size.i && j >= 0 && j < size.j;
        }
    }
}
