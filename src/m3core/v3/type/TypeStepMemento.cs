namespace m3core.v3.type
{
    /// <summary>
    /// Actions in the current step 
    /// </summary>
    public enum TypeStepMemento
    {
        /// <summary>
        /// Kind of action performed in the current step.
        /// </summary>
        NO_TYPE,
        EMPTY_STEP,
        BOOSTER_TARGET_STEP,
        BOOSTER_STEP,

        TARGET_STEP,
        FORCED_STEP,
    }
}
