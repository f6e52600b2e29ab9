/*
 * Short-backed game states numbered 1–4 from Initialized through Released, with None = 0.
 */
namespace Modules.Game.Core.Data.Types.Enum.Game
{
    public enum GameStateType : short
    {
        None = 0,

        Initialized = 1,
        Started = 2,
        Finished = 3,
        Released = 4
    }
}
