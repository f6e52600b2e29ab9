/*
 * Snapshot of a candidate step match built from a StepMatch: its priority, combo and booster
 * flags, shape type, start position posA and converted elements. posB, progress, additionInfo and
 * the memento ids are left for other code to fill; SGMemento sets posB.
 */
using System;
using m3core.v3.type;
using m3core.v3.cmp;

namespace m3core.v3.game.cmp
{
    public class SGStepMatch : IComparable<SGStepMatch>
    {
        public int mementoID;
        public string idMemento;

        public SGAddInfoSteps additionInfo;

        public TypePriority priority;

        public bool isCombo;
        public bool isBooster;

        public TypeMatchShape typeMatch;

        public PVector2 posA;
        public PVector2 posB;

        public api.GElement[] elements;

        public double progress;

        public SGStepMatch() { }
        public SGStepMatch(StepMatch stepMatch)
        {
            this.priority = stepMatch.priority;
            this.isCombo = stepMatch.isCombo;
            this.isBooster = stepMatch.isBooster;
            this.typeMatch = stepMatch.typeMatch;
            // posA is the position of the box holding the action element.
            this.posA = stepMatch.actionElements.parent.position;

            elements = new api.GElement[stepMatch.elements.Count];

            for (int i=0; i < elements.Length; i ++)
                    elements[i] = api.GElement.convertToGObject(stepMatch.elements[i]);
        }

        public string getInfo()
        {
            string info = "[ Step Mathc ]\n";
            info += "priority = " + this.priority + "\n";
            info += "isCombo = " + this.isCombo + "\n";
            info += "isBooster = " + this.isBooster + "\n";
            info += "posA = [ " + posA.i + ", " + posA.j + " ]";
            info += "posB = [ " + posB.i + ", " + posB.j + " ]";
            return info;
        }

        /// <summary>
        /// The comparison is reversed so sorting puts higher progress first, meaning progress 0.8
        /// sorts before 0.3.
        /// </summary>
        public int CompareTo(SGStepMatch other)
        {
            return other.progress.CompareTo(this.progress);
        }
    }
}
