namespace m3core.v3.type
{
    /// <summary>
    /// The jewel colours by their index in the field (GElement.color): 1 to 6, as the goal icons
    /// and the effect colours number them.
    /// </summary>
    public enum TypeColor : byte
    {
        COLOR_BLUE = 1,
        COLOR_GREEN = 2,
        COLOR_ORANGE = 3,
        COLOR_PINK = 4,
        COLOR_PURPLE = 5,
        COLOR_YELLOW = 6
    }
}
