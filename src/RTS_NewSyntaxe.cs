using UnityEngine;
using HedgehogTeam.EasyTouch;

public class RTS_NewSyntaxe : MonoBehaviour {

	private GameObject cube ;
	
	// Use this for initialization
	void Start () {
	    cube = null;
	}
	
	// Update is called once per frame
	void Update () {
        Gesture currentGesture = EasyTouch.current;
		
		// Select Cube
        if ((currentGesture.type == EasyTouch.EvtType.On_SimpleTap) && (currentGesture.pickedObject != null) && (currentGesture.pickedObject.name == "Cube")) {
			// reset color
            ResteColor();
			
			// Select new Cube
            cube = currentGesture.pickedObject;
            // Reading material gives this renderer its own copy, so the other cubes keep their
            // colour.
            cube.GetComponent<Renderer>().material.color = Color.red;
		}
		
		// Drag the world
        if (currentGesture.type == EasyTouch.EvtType.On_Swipe && currentGesture.touchCount == 1) {
            // Pan distance scales with screen size: a 200-pixel swipe across an 800-pixel-wide
            // screen moves 0.25 units.
            transform.Translate(Vector3.left * currentGesture.deltaPosition.x / Screen.width );
            transform.Translate(Vector3.back * currentGesture.deltaPosition.y / Screen.height);
		}
		
		// Zoom
        if (currentGesture.type == EasyTouch.EvtType.On_Pinch) {
            Camera.main.fieldOfView += currentGesture.deltaPinch * 10 * Time.deltaTime;
		}
		
		// Rotate
        if (currentGesture.type == EasyTouch.EvtType.On_Twist) {
            transform.Rotate( Vector3.up * currentGesture.twistAngle);
		}	
	}
	
	
	// reset material for all Selectionnable Cube
	void ResteColor(){
        // Null until the first tap selects a cube.
        if (cube != null) {
            cube.GetComponent<Renderer>().material.color = new Color(60/255f, 143/255f, 201/255f);
		}
	}
}
