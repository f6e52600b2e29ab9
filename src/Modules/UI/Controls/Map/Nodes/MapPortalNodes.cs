/*
 * Exposes the previous and next portal nodes assigned in the inspector through read-only
 * properties, with no setup logic of its own.
 */
using Modules.UI.Base;
using UnityEngine;

namespace Modules.UI.Controls.Map.Nodes
{
    public class MapPortalNodes : UIViewBase
    {
        [SerializeField]
        private MapPortalNode _portalNodePrev;
        [SerializeField]
        private MapPortalNode _portalNodeNext;

        public MapPortalNode PortalNodePrev
        {
            get { return _portalNodePrev; }
        }

        public MapPortalNode PortalNodeNext
        {
            get { return _portalNodeNext; }
        }
    }
}
