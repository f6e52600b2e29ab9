/*
 * Base for scene actors: a cached Unity behaviour holding a parent container and four tags (id,
 * label, marker and timestamp), plus thin wrappers over its transform and game object. Callers set
 * the tags directly. Initialize and Release both reset them to zero and drop the parent, so a
 * reused actor starts without identity. SetPosition and GetPosition use world space; rotation,
 * scale and the other position methods use local space.
 */
using System;
using Common.Tools.Behaviour;
using UnityEngine;

namespace Modules.Game.Core.View.Actor.Base
{
    public abstract class DisplayActor : CachedBehaviour
    {
        #region Properties

        public DisplayActorContainer Parent
        {
            get
            {
                return _parent;
            }
        }

        public Int32 Id
        {
            get
            {
                return _id;
            }
        }

        public Int32 Label
        {
            get
            {
                return _label;
            }
        }

        public Int32 Marker
        {
            get
            {
                return _marker;
            }
        }

        public Int64 Timestamp
        {
            get
            {
                return _timestamp;
            }
        }



        #endregion

        #region Variables

        /// <summary>
        /// Logical parent container. SetParent keeps it matched with the transform parent, but
        /// Release clears only this field and leaves the transform where it is.
        /// </summary>
        protected DisplayActorContainer _parent;
        protected Int32 _id;
        protected Int32 _label;
        protected Int32 _marker;
        protected Int64 _timestamp;


        #endregion


        #region Methods
        #region Inherited methods

        protected override void Initialize()
        {
            base.Initialize();

            _parent = null;
            _id = 0;
            _label = 0;
            _marker = 0;
            _timestamp = 0;
        }

        protected override void Release()
        {
            _parent = null;
            _id = 0;
            _label = 0;
            _marker = 0;
            _timestamp = 0;

            base.Release();
        }



        #endregion

        #region Setters

        // PARENT

        public void SetParent( DisplayActorContainer parent )
        {
            _parent = parent;

            // Moves the transform as well as recording the container, and a null parent detaches
            // it to the scene root. Assigning Transform.parent keeps the world position, so the
            // local position changes after reparenting.
            GetCachedTransform().parent = parent != null ? parent.GetCachedTransform() : null;
        }


        // ID

        public void SetId( Int32 id )
        {
            _id = id;
        }


        // LABEL

        public void SetLabel( Int32 label )
        {
            _label = label;
        }


        // MARKER

        public void SetMarker( Int32 marker )
        {
            _marker = marker;
        }


        // TIMESTAMP

        public void SetTimestamp( Int64 timestamp )
        {
            _timestamp = timestamp;
        }


        // POSITION

        public void SetPosition( Vector3 position )
        {
            GetCachedTransform().position = position;
        }

        public void SetLocalPosition( Vector3 position )
        {
            GetCachedTransform().localPosition = position;
        }


        // ROTATION

        public void SetLocalRotation( Quaternion rotation )
        {
            GetCachedTransform().localRotation = rotation;
        }


        // SCALE

        public void SetScale( Vector3 scale )
        {
            // SetScale and GetScale work on localScale, not world scale.
            GetCachedTransform().localScale = scale;
        }

        public void SetActive( Boolean isActive )
        {
            // Toggles the whole game object, so child actors under its transform are deactivated
            // with it.
            GetCachedObject().SetActive( isActive );
        }



        #endregion

        #region Getters

        // POSITION

        public Vector3 GetPosition()
        {
            return GetCachedTransform().position;
        }

        public Vector3 GetLocalPosition()
        {
            return GetCachedTransform().localPosition;
        }


        // ROTATION

        public Quaternion GetLocalRotation()
        {
            return GetCachedTransform().localRotation;
        }


        // SCALE

        public Vector3 GetScale()
        {
            return GetCachedTransform().localScale;
        }



        #endregion

        #endregion
    }
}
