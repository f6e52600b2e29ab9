/*
 * Actor layer constants; only None, with value 0, is defined.
 */
namespace Modules.Game.Core.Data.Types.Const.Actor
{
    public class ActorLayers
    {
        public const int None = 0;
    }
}
