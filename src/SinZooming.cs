/*
 * Grows a transform (target, or this one when target is null) from zero to the scale captured at
 * enable over scaleTime seconds. An offset of amplitude times sin(Time.time × frequency) is added
 * on top. With scaleTime 2, after 0.5 s the timer is 1.5 and the base scale factor is 0.25.
 */
using UnityEngine;

public class SinZooming : MonoBehaviour {
	public Transform target;
	private float timer;
	
	Vector3 startScale;
	public Vector3 amplitude = Vector3.zero;
	public float frequency = 1;
	public float scaleTime = 2;

	void OnEnable () {
		timer = scaleTime;
		if (target!=null) {
			startScale = target.transform.localScale;
		} else {
			startScale = transform.localScale;
		}
	}
	
	void Update () {
		if (timer>0f) {
			timer=Mathf.Clamp(timer-Time.deltaTime,0f,float.PositiveInfinity);
		}
		if (target!=null) {
			target.transform.localScale = startScale*(1-timer/scaleTime)+Mathf.Sin(Time.time*frequency)*amplitude;
		} else {
			transform.localScale = startScale*(1-timer/scaleTime)+Mathf.Sin(Time.time*frequency)*amplitude;
		}
	}
}
