using m3core.v3.cmp;

namespace m3core.v3.api
{
    /// <summary>
    /// A cell of the field: it holds one element and, under it, one substrate.
    /// </summary>
    public interface IBox
    {
        PVector2 position { get; set; }

        IElement element { get; set; }

        ISubstrate substrate { get; set; }

        void resetElementMarks();

        void updateBeginTrajectoryElement();
    }
}
