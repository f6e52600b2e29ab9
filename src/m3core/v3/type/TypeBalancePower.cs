/*
 * Two balance states, BALANCE at zero as the default, then IMBALANCE.
 */
namespace m3core.v3.type
{
    public enum TypeBalancePower
    {
        BALANCE,IMBALANCE
    }
}
