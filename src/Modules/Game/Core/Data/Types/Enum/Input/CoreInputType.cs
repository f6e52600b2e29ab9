/*
 * Short-backed core input kinds: Swap = 1, followed by five power-up inputs numbered 2–6.
 */
namespace Modules.Game.Core.Data.Types.Enum.Input
{
    public enum CoreInputType : short
    {
        None = 0,

        Swap = 1,

        NetPowerUp = 2,
        DreamTrumpetPowerUp = 3,
        SnozzcumberPowerUp = 4,
        FrobscottlePowerUp = 5,
        CasePowerUp = 6
    }
}
