/*
 * Numbers move-change kinds: Turn, Extra and BoosterConversion, with None = 0.
 */
namespace Modules.Game.Core.Data.Types.Enum.Player
{
    public enum MovesChangeType
    {
        None = 0,

        Turn = 1,
        Extra = 2,

        BoosterConversion = 3
    }
}
