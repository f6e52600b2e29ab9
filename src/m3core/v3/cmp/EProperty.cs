using m3core.v3.api;
using m3core.v3.type;

namespace m3core.v3.cmp
{
    /// <summary>
    /// The rule record of one element layer: its type, its layers left and what the element may
    /// do while this record is on top. The rule table comes from configElement
    /// (JSGenerateEProperties).
    /// </summary>
    public class EProperty
    {
        public int id;
        public TypeElement typeElement;
        public int numberLayer;

        public bool remove;
        public bool swap;
        public bool match;
        public bool impactMatch;
        public bool falling;
        public bool shuffling;
        public bool impactFloor;
        public bool usingPower;
        public bool stopsBooster;
        public bool impactBooster;
        public bool grab;
        public bool additionProperty;

        public EProperty()
        {
        }

        public EProperty(EProperty property)
        {
            setArgs(property);
        }

        /// <summary>
        /// Takes one layer off. Element.action removes the element, or drops this record, once
        /// no layer is left.
        /// </summary>
        public void reducingLayer(IElement element)
        {
            if (numberLayer > 0)
            {
                numberLayer--;
            }
        }

        public void setArgs(EProperty property)
        {
            id = property.id;
            typeElement = property.typeElement;
            numberLayer = property.numberLayer;
            remove = property.remove;
            swap = property.swap;
            match = property.match;
            impactMatch = property.impactMatch;
            falling = property.falling;
            shuffling = property.shuffling;
            impactFloor = property.impactFloor;
            usingPower = property.usingPower;
            stopsBooster = property.stopsBooster;
            impactBooster = property.impactBooster;
            grab = property.grab;
            additionProperty = property.additionProperty;
        }
    }
}
