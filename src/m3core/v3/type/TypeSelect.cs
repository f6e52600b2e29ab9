/*
 * Selection states NO_SELECT and SELECT_1 to SELECT_3, valued 0 to 3.
 */
namespace m3core.v3.type
{
    public enum TypeSelect
    {
        NO_SELECT, SELECT_1, SELECT_2, SELECT_3
    }
}
