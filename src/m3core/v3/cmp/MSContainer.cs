/*
 * Holds one found shape: the direction and boxes that MShapeStep.findShape records for each match.
 */
namespace m3core.v3.cmp
{
    using m3core.v3.api;
    using m3core.v3.type;

    public class MSContainer
    {
        public Direction direction;
        public IBox[] args;
    }
}
