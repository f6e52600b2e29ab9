/*
 * Field layouts, with RECT at zero as the default, then four HEX variants.
 */
namespace m3core.v3.type
{
    public enum TypeField
    {
        RECT, HEX_45H, HEX_45L, HEX_90H, HEX_90L
    }
}
