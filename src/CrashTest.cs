/*
 * Every two seconds this toggles which of unit and crash is active. The first swap, at two
 * seconds, shows unit and hides crash.
 */
using UnityEngine;

public class CrashTest : MonoBehaviour {
	[SerializeField]
	private GameObject unit;
	[SerializeField]
	private GameObject crash;
	
	private float timer;
	private bool isunit = true;
	void Start () {
		timer = 2;
	}
	
	void Update () {
		timer-=Time.deltaTime;
		if(timer<=0)
		{
			unit.SetActive (isunit);
			crash.SetActive (!isunit);
			timer =2;
			isunit = !isunit;
		}
	}
}
