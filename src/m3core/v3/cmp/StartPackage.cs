/*
 * Holds preset elements, preset substrates and nested lists of rearranged elements as interface
 * objects.
 */
using System.Collections.Generic;
using m3core.v3.api;

namespace m3core.v3.cmp
{
    public class StartPackage
    {

        public List<IElement> presetElements { get; set; }

        public List<ISubstrate> presetSubstrates { get; set; }

        public List<List<IElement>> rearrangeElements { get; set; }
    }
}
