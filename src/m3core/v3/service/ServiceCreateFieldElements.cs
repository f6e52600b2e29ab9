using System.Collections.Generic;
using m3core.v3.api;
using m3core.v3.cmp;
using m3core.v3.impl;
using m3core.v3.type;

namespace m3core.v3.service
{
    /// <summary>
    /// Creates elements and substrates from the rule table of element properties, gives them
    /// unique ids and keeps the live ones in a cache by id.
    /// </summary>
    public class ServiceCreateFieldElements
    {
        public bool isUsingCache;

        public Dictionary<TypeElement, EProperty> properties;

        private int lastId;
        private Dictionary<int, IElement> cacheElements = new Dictionary<int, IElement>();
        private Dictionary<int, ISubstrate> cacheSubstrates = new Dictionary<int, ISubstrate>();

        public ServiceCreateFieldElements()
        {
            properties = new Dictionary<TypeElement, EProperty>();
        }

        public void addEProperty(EProperty property)
        {
            properties[property.typeElement] = property;
        }

        /// <summary>
        /// A copy of the rule record, so the element's layers do not change the table.
        /// </summary>
        public EProperty getProperty(TypeElement type)
        {
            EProperty property;
            if (!properties.TryGetValue(type, out property))
            {
                return null;
            }
            return new EProperty(property);
        }

        /// <summary>
        /// The element goes into the box (when given); the caller sets its colour.
        /// </summary>
        public IElement createElement(TypeElement type, IBox box = null)
        {
            IElement element = new Element(box, getProperty(type));
            element.id = ++lastId;
            return element;
        }

        public ISubstrate createSubstrate(IBox box)
        {
            ISubstrate substrate = new Substrate(box);
            substrate.id = ++lastId;
            if (isUsingCache)
            {
                cacheSubstrates[substrate.id] = substrate;
            }
            return substrate;
        }

        public void addElementToCache(IElement element)
        {
            if (isUsingCache && element != null)
            {
                cacheElements[element.id] = element;
            }
        }

        public void createNewCacheElements()
        {
            cacheElements = new Dictionary<int, IElement>();
            cacheSubstrates = new Dictionary<int, ISubstrate>();
        }

        public IElement getElementCacheById(int id)
        {
            IElement element;
            cacheElements.TryGetValue(id, out element);
            return element;
        }

        public ISubstrate getSubstrateCacheById(int id)
        {
            ISubstrate substrate;
            cacheSubstrates.TryGetValue(id, out substrate);
            return substrate;
        }

        public void removeElementCacheById(int id)
        {
            cacheElements.Remove(id);
        }

        public void removeSubstrateCacheById(int id)
        {
            cacheSubstrates.Remove(id);
        }
    }
}
