/*
 * Position-based copy of a shape container: its mask plus the positions of its boxes.
 */
using m3core.v3.cmp;

namespace m3core.v3.game.cmp
{
    public class SGShapeContainer
    {
        public SGShapeContainer() { }
        public MShape mask;
        public PVector2[] pos;
    }
}
