/*
 * Priority levels from HIGH at zero down to LOW, then ALL last.
 */
namespace m3core.v3.type
{
    public enum TypePriority
    {
        HIGH,ABOVE_AVERAGE,AVERAGE,BELOW_AVERAGE,LOW,ALL,
    }
}
