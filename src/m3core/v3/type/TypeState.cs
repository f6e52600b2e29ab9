/*
 * States NO_STATE, BASE_A to BASE_D, then HIDE as the last value, 5.
 */
namespace m3core.v3.type
{
    public enum TypeState
    {
        NO_STATE, BASE_A, BASE_B, BASE_C,BASE_D
        , HIDE
    }
}
