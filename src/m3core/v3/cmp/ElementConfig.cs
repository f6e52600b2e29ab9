using System.Collections.Generic;
using m3core.v3.api;
using m3core.v3.service;
using m3core.v3.type;

namespace m3core.v3.cmp
{
    /// <summary>
    /// An element as a level or a seed stores it: where it stands, its colour, power and layers.
    /// A preset element is placed before the field is filled.
    /// </summary>
    public class ElementConfig
    {
        public PVector2 position;
        public int color;
        public bool preset;
        public TypePower power;
        public List<EProperty> properties;

        public ElementConfig()
        {
            properties = new List<EProperty>();
        }

        public ElementConfig Clone()
        {
            ElementConfig clone = new ElementConfig();
            clone.position = new PVector2(position);
            clone.color = color;
            clone.preset = preset;
            clone.power = power;
            foreach (EProperty property in properties)
            {
                clone.properties.Add(new EProperty(property));
            }
            return clone;
        }

        public static ElementConfig convertToConfig(IElement element)
        {
            ElementConfig config = new ElementConfig();
            config.position = new PVector2(element.parent.position);
            config.color = element.color;
            config.power = element.power;
            foreach (EProperty property in element.properties)
            {
                config.properties.Add(new EProperty(property));
            }
            return config;
        }

        /// <summary>
        /// Creates the element in the box; an entry without properties is a jewel.
        /// </summary>
        public IElement convertToElement(IBox box, ServiceCreateFieldElements creator)
        {
            TypeElement type = properties.Count > 0 ? properties[0].typeElement : TypeElement.JEWEL;
            IElement element = creator.createElement(type, box);
            if (properties.Count > 0)
            {
                element.properties = new LinkedList<EProperty>();
                foreach (EProperty property in properties)
                {
                    element.addCloneProperty(property);
                }
            }
            element.color = color;
            element.power = power;
            return element;
        }
    }
}
