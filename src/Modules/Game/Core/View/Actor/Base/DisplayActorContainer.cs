/*
 * Adds an ordered list of child actors to DisplayActor, with a count field that AddChild and
 * RemoveChildAt keep equal to the list size. Adding or removing a child also sets or clears its
 * parent, which moves its transform under this container or out of it. Children are matched by
 * Unity instance id in linear scans, so lookups cost time in proportion to the child count.
 */
using System;
using Common.Tools.Collections.List;
using UnityEngine;

namespace Modules.Game.Core.View.Actor.Base
{
    public abstract class DisplayActorContainer : InteractiveActor
    {
        #region Variables

        /// <summary>
        /// GameActor loops and GetChildAt use this count rather than the list size, so it must
        /// change only together with _children.
        /// </summary>
        protected Int32 _childrenCount;
        protected BetterList<DisplayActor> _children;


        #endregion


        #region Methods
        #region Inherited methods

        protected override void Initialize()
        {
            base.Initialize();

            _children = new BetterList<DisplayActor>();
            _childrenCount = 0;
        }

        protected override void Release()
        {
            if ( _children != null )
            {
                _children.Release();
            }

            _childrenCount = 0;

            base.Release();
        }



        #endregion

        #region Children methods

        public Int32 GetChildrenCount()
        {
            return _childrenCount;
        }

        public BetterList<DisplayActor> GetChildren()
        {
            return _children;
        }


        /// <summary>
        /// Returns null without change when the child is null or before Initialize has created the
        /// list. There is no duplicate check, so an actor added twice is listed and counted twice.
        /// </summary>
        public DisplayActor AddChild( DisplayActor child )
        {
            if ( _children == null ||
                 child == null )
            {
                return null;
            }

            _children.Add( child );
            _childrenCount++;

            child.SetParent( this );

            return child;
        }

        /// <summary>
        /// Compares GetInstanceID, so a match means the same Unity object. Only the first size
        /// entries of the backing buffer are scanned, since the buffer can be longer.
        /// </summary>
        public Boolean Contains( DisplayActor child )
        {
            if ( _children == null ||
                 child == null )
            {
                return false;
            }

            Boolean result = false;

            DisplayActor[] actors = _children.buffer;

            for ( int i = 0, n = _children.size; i < n; i++ )
            {
                DisplayActor actor = actors[ i ];

                if ( actor.GetInstanceID() == child.GetInstanceID() )
                {
                    result = true;
                    break;
                }
            }

            return result;
        }

        /// <summary>
        /// Checks the index against _childrenCount and returns null for an out-of-range index
        /// instead of throwing.
        /// </summary>
        public DisplayActor GetChildAt( Int32 index )
        {
            if ( index < 0 ||
                 index >= _childrenCount )
            {
                return null;
            }

            return _children[ index ];
        }

        /// <summary>
        /// Returns -1 for a null child, a missing list or a child that is absent. If a child was
        /// added twice, the first position wins.
        /// </summary>
        public Int32 GetChildIndex( DisplayActor child )
        {
            if ( _children == null ||
                 child == null )
            {
                return -1;
            }

            Int32 index = -1;

            DisplayActor[] actors = _children.buffer;

            for ( int i = 0, n = _children.size; i < n; i++ )
            {
                DisplayActor actor = actors[ i ];

                if ( actor.GetInstanceID() == child.GetInstanceID() )
                {
                    index = i;
                    break;
                }
            }

            return index;
        }


        /// <summary>
        /// When the child is not found, GetChildIndex gives -1 and RemoveChildAt removes nothing.
        /// </summary>
        public DisplayActor RemoveChild( DisplayActor child )
        {
            if ( _children == null ||
                 child == null )
            {
                return null;
            }

            Int32 index = GetChildIndex( child );

            RemoveChildAt( index );

            return child;
        }

        public DisplayActor RemoveChildAt( Int32 index )
        {
            if ( index < 0 ||
                 index >= _childrenCount )
            {
                return null;
            }

            DisplayActor child = null;

            if ( index != -1 )
            {
                child = _children.RemoveAt( index );
                _childrenCount--;

                // Clearing the parent also detaches the child's transform from this container.
                child.SetParent( null );
            }

            return child;
        }

        #endregion

        #endregion
    }
}
