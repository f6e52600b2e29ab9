/*
 * Generic link from a cell to a neighbour of type T, holding the link kind, direction, target
 * tile, portal end and four boolean flags.
 */
using m3core.v3.cmp;
using m3core.v3.type;

namespace m3core.v3.api
{
    public interface ITileLink<T>
    {
        TypeLink type { get; set;}

        T tile { get; set;}

        T linkPortal { get; set; }

        bool move { get; set; }

        bool affect { get; set; }

        bool enable { get; set; }

        bool visible { get; set; }

        Direction direction { get; set; }

        void resetMarks();
    }
}
