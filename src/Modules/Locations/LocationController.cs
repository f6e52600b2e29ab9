/*
 * Exposes a location scene's curved-world controller, render settings, camera and three sets of
 * marker transforms through read-only properties, and draws the markers as editor gizmos.
 * Initialize and Release are empty virtual hooks that subclasses can override for setup and
 * teardown.
 */
using Common.Tools.RenderSettings;
using UnityEngine;
using VacuumShaders.CurvedWorld;

namespace Modules.Locations
{
    public class LocationController : MonoBehaviour
    {
        [SerializeField]
        protected CurvedWorld_Controller _curvedWorldController;
        [SerializeField]
        protected RenderSettingsConfiguration _renderSettingsConfiguration;
        [SerializeField]
        protected Camera _camera;
        [SerializeField]
        protected Transform[] _levelNodesGizmos;
        [SerializeField]
        protected Transform[] _portalNodesGizmos;
        [SerializeField]
        protected Transform[] _charactersGizmos;

        public CurvedWorld_Controller CurvedWorldController => _curvedWorldController;
        public RenderSettingsConfiguration RenderSettingsConfiguration => _renderSettingsConfiguration;
        public Camera Camera => _camera;
        /// <summary>
        /// The properties return the arrays themselves, so changes made to their elements are seen
        /// by this component too.
        /// </summary>
        public Transform[] LevelNodesGizmos => _levelNodesGizmos;
        public Transform[] CharactersGizmos => _charactersGizmos;
        public Transform[] PortalNodesGizmos => _portalNodesGizmos;
        
        /// <summary>
        /// Each marker set gets its own color: blue for level nodes, yellow for characters and
        /// green for portal nodes. Every marker is drawn as a wire sphere of radius 1 at its
        /// transform's position, and an unassigned array is skipped.
        /// </summary>
        private void OnDrawGizmos()
        {
            if (_levelNodesGizmos != null)
            {
                Gizmos.color = Color.blue;

                for (int i = 0, count = _levelNodesGizmos.Length; i < count; i++)
                {
                    Transform transform = _levelNodesGizmos[i];
                    Gizmos.DrawWireSphere(transform.position, 1.0f);
                }
            }
            
            if (_charactersGizmos != null)
            {
                Gizmos.color = Color.yellow;

                for (int i = 0, count = _charactersGizmos.Length; i < count; i++)
                {
                    Transform transform = _charactersGizmos[i];
                    Gizmos.DrawWireSphere(transform.position, 1.0f);
                }
            }

            if (_portalNodesGizmos != null)
            {
                Gizmos.color = Color.green;

                for (int i = 0, count = _portalNodesGizmos.Length; i < count; i++)
                {
                    Transform transform = _portalNodesGizmos[i];
                    Gizmos.DrawWireSphere(transform.position, 1.0f);
                }
            }
        }

        public virtual void Initialize()
        {
        }
        
        public virtual void Release()
        {
        }
    }
}
