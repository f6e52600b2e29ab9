/*
 * Pairs a shape mask with the boxes it matched; ToString prints the mask and then each box
 * position on its own line.
 */
using m3core.v3.api;

namespace m3core.v3.cmp
{
    public class MShapeContainer
    {

        public MShape mask { get; set; }

        public IBox[] elements { get; set; }

        public override string ToString()
        {
            string res = mask.ToString() + "\n";
            res += "elements\n";
            for (int i = 0; i < elements.Length; i++)
            {
                res += elements[i].position + "\n";
            }
            return res;
        }
    }
}
