/*
 * Holds level start data converted to G objects. Each setter replaces its list with a new one,
 * converting every input item in order, so a later call drops earlier entries.
 */
namespace m3core.v3.cmp {
    using System.Collections.Generic;
    using m3core.v3.api;
    using m3core.v3.game.api;

    public class PackageInit {

        public List<GElement> presetElements;

        public List<GSubstrate> presetSubstrates;

        public List<TrafficInstruction> trafficInstructions;

        public void setPresetElements(List<IElement> elements) {
            presetElements = new List<GElement>();
            foreach (IElement element in elements) {
                presetElements.Add(GElement.convertToGObject(element));
            }
        }

        public void setPresetSubstrates(List<ISubstrate> substrates) {
            presetSubstrates = new List<GSubstrate>();
            foreach (ISubstrate substrate in substrates) {
                presetSubstrates.Add(GSubstrate.convertToGObject(substrate));
            }
        }
    }
}
