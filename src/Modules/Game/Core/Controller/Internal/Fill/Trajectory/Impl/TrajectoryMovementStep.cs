/*
 * One trajectory step's traffic, target, portal in and out positions, and wait before moving.
 */
using m3core.v3.cmp;
using UnityEngine;

namespace Modules.Game.Core.Controller.Internal.Fill.Trajectory.Impl
{
    public class TrajectoryMovementStep
    {
        public Traffic Traffic;

        public Vector3 ToPosition;
        public Vector3 OutPosition;
        public Vector3 InPosition;

        public float WaitTime;
    }
}
