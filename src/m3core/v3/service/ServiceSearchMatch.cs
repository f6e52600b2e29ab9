/*
 * Matches a set of MShape masks against the boxes of a field and wraps each hit in an
 * MShapeContainer holding the mask and its gathered elements. setShapes must run before any
 * search, since it fills and priority-sorts the array every search walks; field must be set too.
 * Position searches return the first fitting mask in that order, while findAllMatches scans the
 * whole field and collects at most one hit per cell.
 */
using m3core.v3.api;
using m3core.v3.cmp;
using m3core.v3.type;
using System.Collections;
using System.Collections.Generic;

namespace m3core.v3.service {
    public class ServiceSearchMatch {
        public ServiceSearchMatch() {
        }

        public IField field { get; set; }
        MShape[] shapes { get; set; }
        /// <summary>
        /// Exposes the same array setShapes stored, already sorted, not a copy.
        /// </summary>
        public MShape[] masks { 
            get { return shapes; } 
        }

        /// <summary>
        /// Array.Sort works in place, so the caller's array is reordered too; lower priority values
        /// end up first and decide which mask findMatch returns.
        /// </summary>
        public void setShapes(MShape[] shapes) {
            this.shapes = shapes;
            System.Array.Sort(this.shapes, new PriorityCompare());
        }

        /// <summary>
        /// Passes false as the last isFindShape argument, as findMatch does and unlike
        /// findMatchEmpty.
        /// </summary>
        public bool isFindShape(PVector2 position) {
            for (int i = 0; i < shapes.Length; i++) {
                if (shapes[i].isFindShape(field, field.getBox(position), false)) {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns an empty list, not null, when no mask has the priority.
        /// </summary>
        public List<MShape> findMaskByPriority(TypePriority priority) {
            List<MShape> ms = new List<MShape>();
			for (int i = 0; i < shapes.Length; i++) {
				if (shapes[i].priority == priority) {
					ms.Add(shapes[i]);
                }
            }
            return ms;
        }

        public MShapeContainer findMatch(PVector2 position, bool busy = false) {
            return findMatch(position.i, position.j, busy);
        }

        /// <summary>
        /// Returns the first mask in sorted order that fits; e.g. with masks of priority values 0
        /// and 2 both fitting, the priority-0 container comes back. Null when none fits.
        /// </summary>
        public MShapeContainer findMatch(int pI, int pJ, bool busy = false) {
            for (int i = 0; i < shapes.Length; i++) {
                MShapeContainer mc = findMatch(pI, pJ, shapes[i], busy);
                if(mc != null) {
                    return mc;
                }
            }
            return null;
        }

        public MShapeContainer findMatch(PVector2 position, MShape shape, bool busy = false) {
            return findMatch(position.i, position.j, shape, busy);
        }

        public MShapeContainer findMatch(int pI, int pJ, MShape shape, bool busy = false) {
            if (shape.isFindShape(field, field.getBox(pI, pJ), false)) {
                MShapeContainer mc = new MShapeContainer();
                mc.mask = shape;
                mc.elements = shape.gatheringElements(busy);
                return mc;
            }
            return null;
        }

        /// <summary>
        /// Same as the single-mask findMatch except that isFindShape gets true as its last
        /// argument.
        /// </summary>
        public MShapeContainer findMatchEmpty(int pI, int pJ, MShape shape, bool busy = false) {
            if (shape.isFindShape(field, field.getBox(pI, pJ), true)) {
                MShapeContainer mc = new MShapeContainer();
                mc.mask = shape;
                mc.elements = shape.gatheringElements(busy);
                return mc;
            }
            return null;
        }

        /// <summary>
        /// Uses busy = true for every hit and returns null rather than an empty list when nothing
        /// matches.
        /// </summary>
        public List<MShapeContainer> findAllMatches() {
            List<MShapeContainer> mcs = new List<MShapeContainer>();
            for (int i = 0; i < field.size.i; i++) {
                for (int j = 0; j < field.size.j; j++) {
                    if (!isHaveColorAround(i, j)) {
                        continue;
                    }
                    MShapeContainer mc = findMatch(i, j, true);
                    if (mc != null) {
                        mcs.Add(mc);
                    }
                }
            }
            if(mcs.Count >  0) {
                return mcs;
            }
            return null;
        }

        /// <summary>
        /// Pre-filter for findAllMatches: false for an empty cell or a JEWEL whose color is 0,
        /// otherwise true once any of the 8 tile links leads to an element of the same color.
        /// </summary>
        bool isHaveColorAround(int i, int j) {
            IBox box = field.getBox(i, j);
            if (box == null || box.element == null) {
                return false;
            }
            IElement element = box.element;
            if (element.property.typeElement == TypeElement.JEWEL && element.color == 0) {
                return false;
            }
            ITile tile = field.getTile(i, j);
            for (int d = 0; d < 8; d++) {
                if (tile.links[d] == null) {
                    continue;
                }
                IBox nextBox = field.getBox(tile.links[d].tile);
                if (nextBox == null || nextBox.element == null) {
                    continue;
                }
                if (element.color == nextBox.element.color) {
                    return true;
                }
            }
            return false;
        }

        private class PriorityCompare : IComparer {
            public PriorityCompare() {
            }

            /// <summary>
            /// Subtracting the enum values gives ascending order; Array.Sort is not stable, so
            /// masks of equal priority may change their relative order.
            /// </summary>
            public int Compare(object objectA, object objectB) {
                MShape sA = (MShape)objectA;
                MShape sB = (MShape)objectB;
                return sA.priority - sB.priority;
            }
        }
    }
}
