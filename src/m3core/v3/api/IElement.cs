/*
 * Contract for a game piece held in an IBox, with parent pointing back to that box. It carries
 * per-piece marks, values such as color, number and multiplier, and a power type. Its rules come
 * from a LinkedList of EProperty records, extended through addProperty and addCloneProperty.
 */
using System.Collections.Generic;
using m3core.v3.cmp;
using m3core.v3.type;

namespace m3core.v3.api
{
    /// <summary>
    /// A game piece; its active property is the last one of properties.
    /// </summary>
    public interface IElement
    {
        IBox parent { get; set; }

        int id { get; set; }

        bool busy { get; set; }
        bool active { get; set; }
        bool create { get; set; }
        bool remove { get; set; }
        bool removeImpact { get; set; }

        int color { get; set; }
        int number { get; set; }
        int multiplier { get; set; }

        TypePower power { get; set; }

        LinkedList<EProperty> properties { get; set; }

        EProperty property { get; }

        /// <summary>
        /// The parameter defaults to null, so callers may call action with no argument.
        /// </summary>
        IElement action(IElement element = null);

        void addProperty(EProperty property);

        void addCloneProperty(EProperty property);

        void resetMarks();

        void reset();

        IElement clone();

        void updateBeginTrajectory();
    }
}
