/*
 * Base actor for game objects: a DisplayActorContainer whose SetColor and SetMask pass down
 * through its children. It also exposes id, label, marker and timestamp through
 * IIdentifiableEntity. EffectActor overrides SetColor to act on its own particle systems.
 */
using System;
using Modules.Game.Core.Data.Objects.Entity.Api;
using UnityEngine;

namespace Modules.Game.Core.View.Actor.Base
{
    public class GameActor : DisplayActorContainer, IIdentifiableEntity
    {
        #region Methods

        /// <summary>
        /// Walks depth-first through children that are GameActors and skips every other
        /// DisplayActor child. The base does nothing to its own rendering, so a GameActor with no
        /// children is unchanged unless a subclass overrides this.
        /// </summary>
        public virtual void SetColor( Color color )
        {
            if ( _childrenCount > 0 )
            {
                for ( int i = 0, n = _childrenCount; i < n; i++ )
                {
                    DisplayActor child = _children[ i ];

                    GameActor childActor = child as GameActor;

                    if ( childActor != null )
                    {
                        childActor.SetColor( color );
                    }
                }
            }
        }

        /// <summary>
        /// Follows the same walk as SetColor, with the same skip of non-GameActor children.
        /// </summary>
        public virtual void SetMask( Boolean isMasked )
        {
            if ( _childrenCount > 0 )
            {
                for ( int i = 0, n = _childrenCount; i < n; i++ )
                {
                    DisplayActor child = _children[ i ];

                    GameActor childActor = child as GameActor;

                    if ( childActor != null )
                    {
                        childActor.SetMask( isMasked );
                    }
                }
            }
        }


        /// <summary>
        /// Empty in the base class, so calling it does nothing unless a subclass overrides it.
        /// </summary>
        public virtual void Clear()
        {
        }



        #endregion


        #region IIdentifiableEntity implementation

        /// <summary>
        /// These explicit interface members forward to the DisplayActor setters and getters, so
        /// writes through either path reach the same fields.
        /// </summary>
        void IIdentifiableEntity.SetId( Int32 id )
        {
            SetId( id );
        }

        void IIdentifiableEntity.SetLabel( Int32 label )
        {
            SetLabel( label );
        }

        void IIdentifiableEntity.SetMarker( Int32 marker )
        {
            SetMarker( marker );
        }

        void IIdentifiableEntity.SetTimestamp( Int64 timestamp )
        {
            SetTimestamp( timestamp );
        }


        Int32 IIdentifiableEntity.Id
        {
            get
            {
                return Id;
            }
        }

        Int32 IIdentifiableEntity.Label
        {
            get
            {
                return Label;
            }
        }

        Int32 IIdentifiableEntity.Marker
        {
            get
            {
                return Marker;
            }
        }

        Int64 IIdentifiableEntity.Timestamp
        {
            get
            {
                return Timestamp;
            }
        }



        #endregion
    }
}
