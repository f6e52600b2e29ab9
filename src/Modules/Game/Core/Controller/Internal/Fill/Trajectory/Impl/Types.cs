/*
 * Two enums, MovementState and MovementType, that both reserve 0 for None. Waiting, Moving and
 * Idling are 1–3, and Entry and Normal are 1–2.
 */
namespace Modules.Game.Core.Controller.Internal.Fill.Trajectory.Impl
{
    public enum MovementState
    {
        None = 0,

        Waiting = 1,
        Moving = 2,
        Idling = 3
    }

    public enum MovementType
    {
        None = 0,

        Entry = 1,
        Normal = 2
    }
}
