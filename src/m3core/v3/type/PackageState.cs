namespace m3core.v3.type
{
    public enum PackageState
    {
        /// <summary>
        /// NO marks the absence of a package state.
        /// </summary>
        NO,
        ACTIVE,
        PASSIVE,
        // name of an older version, still used by a caller
        NONE = NO
    }
}
