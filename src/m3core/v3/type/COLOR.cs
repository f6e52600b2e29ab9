namespace m3core.v3.type
{
    /// <summary>
    /// Element colours as the configs number them (1 blue .. 6 yellow, 7 trogglehumpers).
    /// </summary>
    public static class COLOR
    {
        public const int PURPLE = 5;
    }
}
