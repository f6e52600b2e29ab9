/*
 * Holds a floor under one box. Building it with a box also sets that box's substrate to it, while
 * a null box leaves it unattached. ServiceDeleteItems lowers numberLayer once per hit and detaches
 * the floor at zero.
 */
using m3core.v3.api;

namespace m3core.v3.impl
{
    // подложка под ячейкой: слои снимаются матчами и бустерами
    public class Substrate : ISubstrate
    {
        public int id { get; set; }
        public int numberLayer { get; set; }
        public int number { get; set; }
        public IBox parent { get; set; }
        public bool busy { get; set; }

        public Substrate()
        {
        }

        public Substrate(IBox parentBox)
        {
            parent = parentBox;
            if (parent != null)
            {
                parent.substrate = this;
            }
        }
    }
}
