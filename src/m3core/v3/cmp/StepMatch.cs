/*
 * Records one match step: its priority, booster and combo flags, and the matched elements. The
 * shape type, action direction and action element are set afterwards through their properties.
 * hasPoint and ToString read each element's parent position, so every element needs a parent.
 */
using m3core.v3.api;
using m3core.v3.type;
using System;
using System.Collections.Generic;

namespace m3core.v3.cmp
{
    /// <summary>
    /// Маска найденная в результате свайпа. 
    /// Шаг в матче. Хранит информацию о фигуре и элементах в этой фигуре.
    /// </summary>
    public class StepMatch
    {
        /// <summary>
        /// Empty констрактор
        /// </summary>
        public StepMatch() {
            // The empty constructor still creates a list, so hasPoint and ToString work when there
            // are no elements.
            elements = new List<IElement>();
        }

        /// <summary>
        /// Container констрактор
        /// </summary>
        public StepMatch(TypePriority priority, IElement[] elements, bool isBooster, bool isCombo) {
            this.priority = priority;
            this.isBooster = isBooster;
            this.isCombo = isCombo;
                
            // The array constructor copies the elements into a new list in order.
            this.elements = new List<IElement>();
            for(int i = 0; i < elements.Length; i++) {
                this.elements.Add(elements[i]);
            }
        }
        
        /// <summary>
        /// Container констрактор
        /// </summary>
        public StepMatch(TypePriority priority, List<IElement> elements, bool isBooster, bool isCombo) {
            this.priority = priority;
            // The list constructor keeps the caller's list, so later changes to that list show up
            // here.
            this.elements = elements;
            this.isBooster = isBooster;
            this.isCombo = isCombo;
        }

        public TypePriority priority { get; set; }

        public TypeMatchShape typeMatch { get; set; }

        public Direction actionDirection { get; set; }

        public IElement actionElements { get; set; }
        
        public List<IElement> elements { get; set; }

        public bool isCombo { get; set; }

        public bool isBooster { get; set; }

        /// <summary>
        /// True when any element's parent box sits at point, compared with Equals.
        /// </summary>
        public bool hasPoint(PVector2 point) {
            for (int i = 0; i < elements.Count; i++) {
                if (elements[i].parent.position.Equals(point)) {
                    return true;
                }
            }
            return false;
        }

        public override string ToString() {
            String result = "StepMatch \n";
            result += "priority = " + priority + "\n"; ;
            result += "num elements = " + elements.Count + "\n";
            foreach (IElement element in elements) {
                result += "  " + element.parent.position + " " + element.color + " \n";
            }
            return result;
        }
    }
}
