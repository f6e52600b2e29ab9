/*
 * Passes the config string it receives, unchanged, to the assigned LTMementoController's
 * actionLoadConfig.
 */
using UnityEngine;

using m3core.v3.cmp;
using m3core.v3.type;
using m3core.v3.lt.view;

using UnityEngine.UI;

public class LoadLevelStates : MonoBehaviour {

	public LTMementoController controller;
    
    public void actionLoadLevelStates(string jsonConfig) {
		controller.actionLoadConfig(jsonConfig);
	}
}
