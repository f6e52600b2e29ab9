/*
 * Link directions; DIR_NON is -1, so DIR_0 to DIR_8 are 0 to 8.
 */
namespace m3core.v3.type
{
    public enum Direction
    {
        DIR_NON = -1,
        DIR_0,DIR_1,DIR_2,DIR_3,DIR_4,DIR_5,DIR_6,DIR_7,DIR_8
    }
}
