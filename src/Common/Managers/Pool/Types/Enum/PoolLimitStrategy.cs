namespace Common.Managers.Pool.Types.Enum
{
    /// <summary>
    /// What a pool does when a spawn needs a new object and the pool already holds its limit.
    /// </summary>
    public enum PoolLimitStrategy
    {
        /// <summary>
        /// The spawn is refused with an error in the log, and no object is given.
        /// </summary>
        Error = 0
    }
}
