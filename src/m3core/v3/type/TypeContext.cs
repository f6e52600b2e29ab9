namespace m3core.v3.type
{
    public enum TypeContext
    {
        /// <summary>
        /// Where a package was made; nothing sets it yet.
        /// </summary>
        NONE
    }
}
