/*
 * Short-backed control types Game, Player and Approving, numbered 1–3, with None = 0.
 */
namespace Modules.Game.Core.Data.Types.Enum.Game
{
    public enum GameControlType : short
    {
        None = 0,

        Game = 1,
        Player = 2,
        Approving = 3
    }
}
