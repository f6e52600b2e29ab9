/*
 * Short-backed options MatchCenter, CursorCenter and UnitCenter, numbered 1–3, with None = 0.
 */
namespace Modules.Game.Core.Data.Types.Enum.Package
{
    public enum PackageScoresHandlingType : short
    {
        None = 0,

        MatchCenter = 1,
        CursorCenter = 2,
        UnitCenter = 3
    }
}
