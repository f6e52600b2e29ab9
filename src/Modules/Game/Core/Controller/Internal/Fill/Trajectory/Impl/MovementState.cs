namespace Modules.Game.Core.Controller.Internal.Fill.Trajectory.Impl
{
    public enum MovementState
    {
        /// <summary>
        /// Idling means the target was reached; None means released or never used.
        /// </summary>
        None,
        Waiting,
        Idling,
        Moving
    }

    public enum MovementType
    {
        None,
        Normal,
        Bounce
    }
}
