/*
 * Pairs a step number with an integer value in a small mutable value type.
 */
namespace m3core.v3.cmp
{
    public struct CheckPoint
    {
        public int step;
        public int value;

        public CheckPoint(int step, int value)
        {
            this.step = step;
            this.value = value;
        }
    }
}
