/*
 * Power-up request: none, activate or deactivate, with NO_ACTION at zero.
 */
namespace m3core.v3.type
{
    public enum TypeActivePowerUp
    {
        NO_ACTION, ACTIVATE,DEACTIVATE
    }
}
