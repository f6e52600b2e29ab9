namespace m3core.v3.type
{
    /// <summary>
    /// Element colours as ints, for comparing with a goal component's colour; the same numbers as
    /// TypeColor.
    /// </summary>
    public static class COLOR
    {
        public const int PURPLE = (int)TypeColor.COLOR_PURPLE;
    }
}
