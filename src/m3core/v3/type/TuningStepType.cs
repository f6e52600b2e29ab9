/*
 * Two tuning step kinds: a balance change or a check point.
 */
namespace m3core.v3.type
{
    public enum TuningStepType
    {
        CHANGE_BALANCE,CHECK_POINT
    }
}
