using m3core.v3.cmp;
using m3core.v3.type;

namespace m3core.v3.api
{
    /// <summary>
    /// A way of playing a move on the field (a swap, a tap ...).
    /// </summary>
    public interface IInput
    {
        TypeInput typeInput { get; set; }

        TypeInputResult valid(params PVector2[] positions);

        TypeInputResult input(params PVector2[] positions);
    }
}
