/*
 * Map node view that moves to a given world position and passes its key count and visibility on to
 * a serialized keys panel.
 */
using Modules.UI.Base;
using UnityEngine;

namespace Modules.UI.Controls.Map.Nodes
{
    public class MapPortalNode : UIViewBase
    {
        [SerializeField]
        private MapLevelPortalKeys _panelKeys;
        
        
        public void SetPosition(Vector3 position)
        {
            // Assigns world space, so the node lands at this point whatever its parent transform
            // is.
            transform.position = position;
        }

        public void SetVisibleKeys(bool state)
        {
            _panelKeys.gameObject.SetActive(state);
        }

        public void SetKeys(int amountKeys)
        {
            _panelKeys.Setup(amountKeys);
        }
    }
}
