/*
 * Extension methods that change one part of a DisplayActor's local position or rotation and keep
 * the rest, working on the transform the actor caches. Each position method reads localPosition
 * into a copy, edits one axis and writes the whole vector back. Vector3 is a struct, and a single
 * axis of a transform's localPosition cannot be assigned directly.
 */
using Modules.Game.Core.View.Actor.Base;
using UnityEngine;

namespace Modules.Game.Core.View.Actor.Extensions
{
    /// <summary>
    /// Single-axis changes of an actor's local transform.
    /// </summary>
    public static class DisplayActorExtensions
    {
        public static void SetLocalX( this DisplayActor actor, float x )
        {
            var transform = actor.GetCachedTransform();
            var position = transform.localPosition;
            position.x = x;
            // Writing the vector back is what applies the change; editing the copy alone leaves
            // the transform as it was.
            transform.localPosition = position;
        }

        public static void SetLocalY( this DisplayActor actor, float y )
        {
            var transform = actor.GetCachedTransform();
            var position = transform.localPosition;
            position.y = y;
            transform.localPosition = position;
        }

        public static void SetLocalZ( this DisplayActor actor, float z )
        {
            var transform = actor.GetCachedTransform();
            var position = transform.localPosition;
            position.z = z;
            transform.localPosition = position;
        }

        public static void TranslateX( this DisplayActor actor, float x )
        {
            var transform = actor.GetCachedTransform();
            var position = transform.localPosition;
            // Adds to the current value, so TranslateX(0.5f) on an actor at local x 2 leaves it at
            // 2.5.
            position.x += x;
            transform.localPosition = position;
        }

        public static void TranslateY( this DisplayActor actor, float y )
        {
            var transform = actor.GetCachedTransform();
            var position = transform.localPosition;
            position.y += y;
            transform.localPosition = position;
        }

        public static void SetLocalRotationZ( this DisplayActor actor, float angle )
        {
            // Replaces the whole local rotation, so any X or Y tilt is dropped. The angle is in
            // degrees; for example, 90 is a quarter turn about Z.
            actor.GetCachedTransform().localRotation = Quaternion.Euler( 0f, 0f, angle );
        }

        /// <summary>
        /// Back to the parent's origin, unrotated and unscaled.
        /// </summary>
        public static void ResetLocal( this DisplayActor actor )
        {
            var transform = actor.GetCachedTransform();
            transform.localPosition = Vector3.zero;
            transform.localRotation = Quaternion.identity;
            transform.localScale = Vector3.one;
        }
    }
}
