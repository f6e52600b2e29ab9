/*
 * Holds a detached copy of one field box's element and substrate, so a board can be snapshotted
 * and later written back. The constructor and setConfig read from a live IBox into this copy.
 * applyConfigs writes the copy back into a live box, creating, updating or removing its element
 * and substrate to match. Ids are copied only when cloneID is true; color, power, number,
 * properties and the substrate layer count are copied whenever the source part exists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using m3core.v3.api;
using m3core.v3.impl;
using m3core.v3.cmp;
using m3core.v3.type;

namespace m3core.v3.game.cmp
{
    public class SGBox
    {
        public SGBox() { }
        /// <summary>
        /// A null box leaves element and substrate null, just as the default constructor does.
        /// </summary>
        public SGBox(IBox box, bool cloneID = false)
        {
            if (box == null) return;
            applyElement(box.element, cloneID);
            applySubstrate(box.substrate, cloneID);
        }

        public Element element{get;set;}

        public Substrate substrate { get; set; }

        /// <summary>
        /// Unlike the constructor, this lets one SGBox be reused. A null box clears both parts;
        /// otherwise the existing element and substrate objects are updated in place.
        /// </summary>
        public void setConfig(IBox box, bool cloneID = false)
        {
            if (box == null )
            {
                element = null;
                substrate = null;
                return;
            }
            applyElement(box.element, cloneID);
            applySubstrate(box.substrate, cloneID);
        }

        /// <summary>
        /// A null target box is left untouched; otherwise the element is restored before the
        /// substrate.
        /// </summary>
        public void applyConfigs(IBox box, bool cloneID = false)
        {
            if (box == null) return;
            applyConfigElement(box, cloneID);
            applyConfigSubstrate(box, cloneID);
        }

        /// <summary>
        /// When both property lists have the same length, properties are updated pairwise in list
        /// order through setArgs, so the box keeps its existing property objects. When the lengths
        /// differ, the box receives fresh clones of the snapshot's properties.
        /// </summary>
        void applyConfigElement(IBox box, bool cloneID = false)
        {
            if(element == null)
            {
                box.element = null;
                return;
            }

            if(box.element == null)
            {
                box.element = new Element(box);
                box.element.properties = new LinkedList<EProperty>();
            }

            if (cloneID)
                box.element.id = element.id;

            box.element.color = element.color;
            box.element.power = element.power;
            box.element.number = element.number;

            if (box.element.properties.Count == element.properties.Count)
            {
                LinkedListNode<EProperty> temp1 = box.element.properties.First;
                LinkedListNode<EProperty> temp2 = element.properties.First;

                for (int i=0; i < element.properties.Count; i++)
                {
                    temp1.Value.setArgs(temp2.Value);
                    
                    temp1 = temp1.Next;
                    temp2 = temp2.Next;
                }
            } 
            // перезаписываем properties у эдемента , т.к. они могут отличаться
            else
            {
                // Only a non-empty list needs replacing; an empty one can take the clones
                // directly.
                if (box.element.properties.Count > 0)
                    box.element.properties = new LinkedList<EProperty>();

                if (element.properties.Count == 0)
                    return;

                foreach (EProperty sp in element.properties)
                    box.element.addCloneProperty(sp);
            }

        }

        /// <summary>
        /// A snapshot without a substrate removes the box's substrate. If the box has none, one is
        /// created for that box before the layer count is copied.
        /// </summary>
        void applyConfigSubstrate(IBox box, bool cloneID = false)
        {
            if (substrate == null)
            {
                box.substrate = null;
                return;
            }

            if(box.substrate == null)
                box.substrate = new Substrate(box);
            
            if (cloneID)
                box.substrate.id = substrate.id;

            box.substrate.numberLayer = substrate.numberLayer;
        }
       
        /// <summary>
        /// Mirror of applyConfigElement in the reading direction. A new snapshot element is built
        /// from Element(null) rather than from a box.
        /// </summary>
        void applyElement(IElement nElement, bool cloneID = false)
        {
            if(nElement == null)
            {
                element = null;
                return;
            }

            if(element == null)
            {
                element = new m3core.v3.impl.Element(null);
                element.properties = new LinkedList<EProperty>();
            }

            if(cloneID)
                element.id = nElement.id ;

            element.color = nElement.color;
            element.power = nElement.power ;
            element.number = nElement.number ;

            if(nElement.properties.Count == element.properties.Count)
            {
                LinkedListNode<EProperty> temp1 = element.properties.First;
                LinkedListNode<EProperty> temp2 = nElement.properties.First;

                for (int i = 0; i < element.properties.Count; i++)
                {
                    temp1.Value.setArgs(temp2.Value);
                    temp1 = temp1.Next;
                    temp2 = temp2.Next;
                }
            }
            // перезаписываем properties у эдемента , т.к. они могут отличаться
            else
            {
                // When the lengths differ, both branches leave the snapshot with an empty list
                // before the clones are added, so no stale properties remain.
                if (nElement.properties.Count > 0)
                    element.properties = new LinkedList<EProperty>();

                if(nElement.properties.Count == 0)
                    element.properties = new LinkedList<EProperty>();

                foreach(EProperty sp in nElement.properties)
                    element.addCloneProperty(sp);
            }
        }

        /// <summary>
        /// A null source clears the substrate; otherwise only the id (when cloneID is set) and the
        /// layer count are copied.
        /// </summary>
        void applySubstrate(ISubstrate nSubstrate, bool cloneID = false)
        {
            if (nSubstrate == null)
            {
                substrate = null;
                return;
            }

            if (substrate == null)
                substrate = new m3core.v3.impl.Substrate();

            if (cloneID)
                substrate.id = nSubstrate.id;

            substrate.numberLayer = nSubstrate.numberLayer ;
        }
    }
}
