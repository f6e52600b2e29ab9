/*
 * Short-backed packet kinds from Fill = 1 to ActionFireworks = 7. The three Action kinds take 5
 * through 7.
 */
namespace Modules.Game.Core.Data.Objects.Core.Packet.Types
{
    public enum CoreProcessPacketType : short
    {
        None = 0,

        Fill = 1,
        Input = 2,
        PossibleSteps = 3,
        Shuffle = 4,
        ActionMatches = 5,
        ActionBoosters = 6,
        ActionFireworks = 7
    }
}
