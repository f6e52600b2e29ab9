namespace Common.Managers.Pool.Types.Delegate
{
    /// <summary>
    /// Called by the pool manager when preloading starts or finishes.
    /// </summary>
    public delegate void PoolCallback();
}
