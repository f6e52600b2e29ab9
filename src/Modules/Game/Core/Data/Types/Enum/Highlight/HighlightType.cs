/*
 * Short-backed highlight kinds: besides None = 0, only Basic = 1 exists.
 */
namespace Modules.Game.Core.Data.Types.Enum.Highlight
{
    public enum HighlightType : short
    {
        None = 0,
        Basic = 1
    }
}
