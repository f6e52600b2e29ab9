/*
 * Input results; ERROR is zero, so an unset result reads as ERROR.
 */
namespace m3core.v3.type
{
    public enum TypeInputResult
    {
        ERROR,CORRECT,IDLING,INCORRECT
    }
}
