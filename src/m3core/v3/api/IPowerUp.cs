using m3core.v3.cmp;
using m3core.v3.type;

namespace m3core.v3.api
{
    /// <summary>
    /// A power-up the player activates and then aims at the field.
    /// </summary>
    public interface IPowerUp
    {
        TypeInput typeInput { get; set; }

        TypePower typePower { get; set; }

        bool isInputable(PVector2 position);

        TypeInputResult valid(params PVector2[] position);

        IPowerUpAffect selected(params PVector2[] position);

        TypeInputResult input(params PVector2[] position);
    }
}
