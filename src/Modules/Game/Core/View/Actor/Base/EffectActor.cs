/*
 * Game actor for visual effects. Initialize collects every ParticleSystem and Animation on itself
 * and its children, and Play, Stop and SetColor act on those cached arrays. Components added after
 * Initialize are not picked up. Play and Stop handle particles first, then animations. Each step
 * is virtual, so a subclass can change either part.
 */
using UnityEngine;

namespace Modules.Game.Core.View.Actor.Base
{
    public class EffectActor : GameActor
    {
        #region Properties

        public ParticleSystem[] ParticleSystems
        {
            get
            {
                return _particleSystems;
            }
        }

        public Animation[] Animations
        {
            get
            {
                return _animations;
            }
        }



        #endregion

        #region Variables

        protected ParticleSystem[] _particleSystems;
        protected Animation[] _animations;


        #endregion


        #region Methods
        #region Inherited methods

        protected override void Initialize()
        {
            base.Initialize();

            // Passing true includes inactive objects, so effects whose game objects start disabled
            // are still collected.
            _particleSystems = GetComponentsInChildren<ParticleSystem>( true );
            _animations = GetComponentsInChildren<Animation>( true );
        }



        #endregion

        #region Play/stop effect methods

        public virtual void Play()
        {
            PlayParticles();
            PlayAnimations();
        }

        public virtual void Stop()
        {
            StopParticles();
            StopAnimations();
        }

        #endregion

        #region Color controller

        /// <summary>
        /// Overrides GameActor.SetColor without calling base, so child GameActors added through
        /// AddChild are not recolored. Only the start color of the cached particle systems changes,
        /// which affects particles emitted after the call.
        /// </summary>
        public override void SetColor( Color color )
        {
            if ( _particleSystems == null )
            {
                return;
            }

            for ( int i = 0, n = _particleSystems.Length; i < n; i++ )
            {
                ParticleSystem particleSystem = _particleSystems[ i ];

                particleSystem.startColor = color;
            }
        }

        #endregion


        #region Play/stop particles methods

        public virtual void PlayParticles()
        {
            if ( _particleSystems == null )
            {
                return;
            }

            for ( int i = 0, n = _particleSystems.Length; i < n; i++ )
            {
                ParticleSystem particleSystem = _particleSystems[ i ];

                particleSystem.Play();
            }
        }

        public virtual void PlayAnimations()
        {
            if ( _animations == null )
            {
                return;
            }

            for ( int i = 0, n = _animations.Length; i < n; i++ )
            {
                Animation animation = _animations[ i ];

                // Animation.Play with no clip name plays the component's default clip.
                animation.Play();
            }
        }

        public virtual void StopParticles()
        {
            if ( _particleSystems == null )
            {
                return;
            }

            for ( int i = 0, n = _particleSystems.Length; i < n; i++ )
            {
                ParticleSystem particleSystem = _particleSystems[ i ];

                particleSystem.Stop();
            }
        }

        public virtual void StopAnimations()
        {
            if ( _animations == null )
            {
                return;
            }

            for ( int i = 0, n = _animations.Length; i < n; i++ )
            {
                Animation animation = _animations[ i ];

                animation.Stop();
            }
        }

        #endregion

        #endregion
    }
}
