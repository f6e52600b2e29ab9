/*
 * Shows three key slots, each either empty or active. For amountKeys 2, slots 0 and 1 show active
 * keys and slot 2 shows an empty one. Counts above three show all active, and zero or below shows
 * all empty. Both arrays need at least three entries.
 */
using UnityEngine;

namespace Modules.UI.Controls.Map.Nodes
{
    public class MapLevelPortalKeys : MonoBehaviour
    {
        [SerializeField]
        private GameObject[] _objectEmptyKeys;
        [SerializeField]
        private GameObject[] _objectActiveKeys;

        #region Public methods

        public void Setup(int amountKeys)
        {
            for (int i = 0; i < 3; i++)
            {
                _objectEmptyKeys[i].SetActive(i >= amountKeys);
                _objectActiveKeys[i].SetActive(i < amountKeys);
            }
        }

        #endregion
    }
}
