/*
 * Property bag describing a candidate step: its direction and step type, plus flags for whether
 * booster, target, blonde, top-direction and down-direction options exist. It travels with
 * SGStepMatch and is handed to SGMemento.addStatisticItem.
 */
using m3core.v3.type;
using m3core.v3.impl;
using System.Xml.Serialization;
using m3core.v3.api;
using m3core.v3.cmp;
using m3core.v3.game.cmp;

namespace m3core.v3.game.cmp
{
    public class SGAddInfoSteps
    {
        public SGAddInfoSteps()
        {
        }

        public TypeSGDirection direction
        {
            get;
            set;
        }

        public TypeStepMemento typeStep
        {
            get;
            set;
        }

        public bool isHaveBoosters
        {
            get;
            set;
        }

        public bool isHaveTarget
        {
            get;
            set;
        }

        public bool isHaveBlonde
        {
            get;
            set;
        }

        public bool isHaveTopDirection
        {
            get;
            set;
        }

        public bool isHaveDownDirection
        {
            get;
            set;
        }
    }
}
