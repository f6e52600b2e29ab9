namespace m3core.v3.type
{
    public enum TypeFillingField
    {
        /// <summary>
        /// DEFAULT refills and recolours; PRIMARY is the first fill of a restarted level, which
        /// applies the level's unpreset designs.
        /// </summary>
        DEFAULT, PRIMARY
    }
}
