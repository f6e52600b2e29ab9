/*
 * Deactivates every GameObject in panels; the entries are only hidden, not destroyed.
 */
using UnityEngine;
using System.Collections.Generic;

namespace m3core.v3.lt {
    public class SidePanelManager : MonoBehaviour {

        public List<GameObject> panels;

	public void deactivatePanels () {
            panels.ForEach(panel => panel.SetActive(false));
	}
    }
}
