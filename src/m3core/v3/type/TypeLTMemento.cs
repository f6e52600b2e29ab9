namespace m3core.v3.type
{
    /// <summary>
    /// Struct for LogicalTree transactions
    /// </summary>
    public enum TypeLTMemento
    {
        // base
        DEFAULT,

        /// <summary>
        /// Base state of a transaction while a match is active.
        /// </summary>
        ACTIVE_MATCH,

        // style flags
        FILLING,
        /// <summary>
        /// Style flags marking filling or shuffling transactions.
        /// </summary>
        SHUFFLING,
    }
}
