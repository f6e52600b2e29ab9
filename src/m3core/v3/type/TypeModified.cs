namespace m3core.v3.type
{
    public enum TypeModified
    {
        /// <summary>
        /// Element change kinds grouped by create, update and delete.
        /// </summary>
        NO_MODIFIED,
        CURSOR,

        CREATE,
        CREATE_PROPERTY,

        UPDATE,
        UPDATE_POWER,
        UPDATE_POSITION,
        UPDATE_PROPERTY,
        UPDATE_PROPERTY_LAYER,

        // moved from UPDATE_PROPERTY
        SUBSTRATE,

        DELETE,

        // a substrate unit that changed nothing
        NEGATIVE
    }
}
