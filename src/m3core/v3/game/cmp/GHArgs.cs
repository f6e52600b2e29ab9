/*
 * Plain data holder grouping a step number, direction, match action type and points.
 */
using m3core.v3.cmp;
using m3core.v3.type;

namespace m3core.v3.game.cmp {
    
    public class GHArgs {
        
        public int               numberStep;
        public Direction         direction;
        public TypeActionPackage typeMatch;
        public PVector2[]        poitnts;
    }
}
