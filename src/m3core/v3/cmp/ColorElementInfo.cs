using m3core.v3.cmp;

namespace m3core.v3.cmp
{
    public struct ColorElementInfo
    {
        /// <summary>
        /// Position of the element or of the match state, depending on the caller.
        /// </summary>
        public PVector2 position; // element or match state position
        public int color;
    }
}
