namespace m3core.v3.type
{
    public enum TypeLink
    {
        /// <summary>
        /// DISABLE is first, so a default link value is disabled.
        /// </summary>
        DISABLE
        , MAIN
        , SIDE
        , PORTAL_IN 
        , DEPRECATED
        , PORTAL_OUT
        // name of an older version, still used by a caller
        , NON = DISABLE
    }
}
