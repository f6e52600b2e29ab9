/*
 * Adds an interactive flag and an interactive size to DisplayActor. Both are mirrored onto a
 * BoxCollider2D on the same game object when one exists; without a collider the values are only
 * stored.
 */
using System;
using UnityEngine;

namespace Modules.Game.Core.View.Actor.Base
{
    public abstract class InteractiveActor : DisplayActor
    {
        #region Properties

        public Boolean IsInteractive
        {
            get
            {
                return _isInteractive;
            }
        }

        public Vector3 InteractiveSize
        {
            get
            {
                return _interactiveSize;
            }
        }



        #endregion

        #region Variables

        protected Boolean _isInteractive;
        protected Vector3 _interactiveSize;

        protected BoxCollider2D _boxCollider2D;


        #endregion


        #region Methods
        #region Inherited methods

        protected override void Initialize()
        {
            base.Initialize();

            // The collider's enabled state is not changed here, so it keeps its initial state
            // until SetInteractive is called.
            _isInteractive = false;
            _interactiveSize = Vector3.zero;

            // GetComponent searches only this game object, not its children.
            _boxCollider2D = GetComponent<BoxCollider2D>();
        }

        protected override void Release()
        {
            _isInteractive = false;
            _interactiveSize = Vector3.zero;

            _boxCollider2D = null;

            base.Release();
        }



        #endregion

        #region Setters

        public virtual void SetInteractive( Boolean isInteractive )
        {
            _isInteractive = isInteractive;

            if ( _boxCollider2D != null )
            {
                _boxCollider2D.enabled = isInteractive;
            }
        }

        public virtual void SetInteractiveSize( Vector3 interactiveSize )
        {
            _interactiveSize = interactiveSize;

            if ( _boxCollider2D != null )
            {
                // BoxCollider2D.size is a Vector2, so the z component is dropped on assignment.
                _boxCollider2D.size = interactiveSize;
            }
        }

        #endregion

        #endregion
    }
}
