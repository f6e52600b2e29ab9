using Modules.Game.Core.Data.Types.Const.Entity;

namespace Modules.Game.Core.View.Actor.Base
{
    /// <summary>
    /// Labels of the actors that are found by label; the values are the actor labels of
    /// EntityLabels.
    /// </summary>
    public enum ActorLabel
    {
        NONE = EntityLabels.None,
        TILE = EntityLabels.TileActor,
        ELEMENT = EntityLabels.ElementActor
    }
}
