/*
 * Drives a layered parallax background by nudging the camera and turning that motion into texture
 * scale and offset values on one background material. At start-up, a preset chosen by location and
 * screen shape fills the layer depths and tuning fields. RayTracing then fixes world-space corners
 * of the viewport at three depths, for both portrait and landscape aspect. Each frame the camera
 * moves, either by smoothed device tilt or by damped drift towards random points. ProectionVP then
 * re-projects those fixed corners, and Update turns the shift and span of each layer's quad into
 * offset and scale for the _Near, _Mid and _Far textures.
 */
using UnityEngine;
using System.Collections.Generic;

public class ParalaxCameraMovement : MonoBehaviour {
	float nextMoveTimer;
	private float screenAspect;

	private Vector3 starCamPos;
	private Vector3 targCamPos;
	private Vector3 velocity;
	/// <summary>
	/// Low-pass filtered accelerometer readings; they carry over between frames, so tilt input
	/// eases in rather than jumping.
	/// </summary>
	private float lowPassInputX=0;
	private float lowPassInputY=0;

	/// <summary>
	/// When true, the camera follows tilt; when false, it drifts towards random targets picked by
	/// nextMove.
	/// </summary>
	[SerializeField] private bool paralaxByTilt=true;
	[SerializeField] private Vector3 tiltAmplitude = Vector3.zero;
	[SerializeField] private float tiltSensitivity = 1f;

	[SerializeField] private Vector3 moveRange = Vector3.one;
	[SerializeField] private float sensitivity = 1f;
	[SerializeField] private float moveTime = 5;

	[Space(12),SerializeField] private MeshRenderer background;

	[SerializeField] private Vector3 parallaxOffset;

	[Header("Textures offsets")]
	[SerializeField, Range(-0.8f, 0.8f)] private float nearOffsetX = 0f;
	[SerializeField, Range(-0.8f, 0.8f)] private float nearOffsetY = 0f;
	[Space(4), SerializeField, Range(-0.8f, 0.8f)] private float midOffsetX = 0f;
	[SerializeField, Range(-0.8f, 0.8f)] private float midOffsetY = 0f;
	[Space(4), SerializeField, Range(-0.8f, 0.8f)] private float farOffsetX = 0f;
	[SerializeField, Range(-0.8f, 0.8f)] private float farOffsetY = 0f;

	[SerializeField] private Camera worldCam;

	[SerializeField] private float farZ = 150f;
	[SerializeField] private float midZ = 20f;
	[SerializeField] private float nearZ = 15.2f;

	int numTextures=3;

	/// <summary>
	/// World positions of the viewport's lower-left (0,0) and upper-right (1,1) corners at nearZ;
	/// _P are taken at portrait aspect and _L at landscape aspect, and they stay fixed while the
	/// camera moves.
	/// </summary>
	private Vector3 wNear_LD_P;
	private Vector3 wNear_RU_P;
	private Vector3 wNear_LD_L;
	private Vector3 wNear_RU_L;
	/// <summary>
	/// The same corners re-projected through the moved camera, with 0.5 subtracted so the screen
	/// centre is zero; at rest they come out near (-0.5,-0.5) and (0.5,0.5).
	/// </summary>
	private Vector3 VP_NearLD;
	private Vector3 VP_NearRU;

	private Vector3 wMid_LD_P;
	private Vector3 wMid_RU_P;
	private Vector3 wMid_LD_L;
	private Vector3 wMid_RU_L;
	private Vector3 VP_MidLD;
	private Vector3 VP_MidRU;

	private Vector3 wFar_LD_P;
	private Vector3 wFar_RU_P;
	private Vector3 wFar_LD_L;
	private Vector3 wFar_RU_L;
	private Vector3 VP_FarLD;
	private Vector3 VP_FarRU;

	private float oldfarZ;
	private float oldmidZ;
	private float oldnearZ;


	[SpaceAttribute(4),Range(0.1f,4),SerializeField] private float scaleTextures = 2;
	[Range(0.1f, 2f), SerializeField] private float parallaxSpeed = 1;

	/// <summary>
	/// Index into both preset lists; SetMatProperties reads it without a bounds check, so it must
	/// be 0 to 7, and the preset overwrites the inspector values below.
	/// </summary>
	[SerializeField] private int location;
	List<Parallax_Setings> locationsLandscape;
	List<Parallax_Setings> locationsPortrait;

	public void UpdateOrientation( Modules.App.Services.Display.Types.ScreenOrientationType orientationType) {		
		// Resets the camera to its rest position first, so the corners RayTracing captures match
		// the unshifted view; the next Update re-projects them.
		transform.position = starCamPos;
		SetMatProperties( (orientationType != Modules.App.Services.Display.Types.ScreenOrientationType.Portrait) );
		RayTracing();
		UpdateShaderKeywords();
	}		

	void Awake() {
		Initialize();
	}
		
	void Initialize() {		
		// Example: a 1920×1080 screen gives 1.78, which counts as landscape against the 1.01
		// threshold below.
		screenAspect = (float)Screen.width / (float)Screen.height;
		starCamPos = transform.position;
		nextMove();

		locationsLandscape = new List<Parallax_Setings>();
		locationsLandscape.Add(new Parallax_Setings(3, 200f, 20f, 15.2f, new Vector2(0, -0.14f), new Vector2(0, -0.14f), new Vector2(0f, -0.16f), 1.03f, 0.23f));
		locationsLandscape.Add(new Parallax_Setings(2, 200f, 200f, 15.2f, new Vector2(0, -0.13f), new Vector2(0, -0.09f), new Vector2(0f, -0.09f), 1.04f, 0.23f));
		locationsLandscape.Add(new Parallax_Setings(3, 100f, 26f, 15.2f, new Vector2(0, -0.1f), new Vector2(-0.02f, -0.02f), new Vector2(0f, -0.09f), 1.09f, 0.23f));
		locationsLandscape.Add(new Parallax_Setings(3, 60f, 32f, 15.2f, new Vector2(0, -0.09f), new Vector2(-0, -0.09f), new Vector2(0f, -0.09f), 1.09f, 0.23f));
		locationsLandscape.Add(new Parallax_Setings(3, 24.2f, 19f, 15.2f, new Vector2(0, -0.084f), new Vector2(-0, -0.087f), new Vector2(0f, -0.09f), 1.09f, 0.246f));
		locationsLandscape.Add(new Parallax_Setings(3, 150f, 30f, 15.2f, new Vector2(0, -0.16f), new Vector2(-0, -0.1f), new Vector2(0, -0.09f), 1.09f, 0.23f));
		locationsLandscape.Add(new Parallax_Setings(3, 90f, 27f, 15.2f, new Vector2(0, -0.12f), new Vector2(0, 0), new Vector2(0, -0.03f), 1.08f, 0.23f));
		locationsLandscape.Add(new Parallax_Setings(3, 120f, 32f, 15.2f, new Vector2(0, -0.12f), new Vector2(0, -0.04f), new Vector2(0, -0.04f), 1.15f, 0.23f));

		locationsPortrait = new List<Parallax_Setings>();
		locationsPortrait.Add(new Parallax_Setings(3, 200f, 20f, 15.2f, new Vector2(0, -0.15f), new Vector2(0, -0.15f), new Vector2(0f, -0.18f), 1.3f, 0.23f));
		locationsPortrait.Add(new Parallax_Setings(2, 200f, 200f, 15.2f, new Vector2(0, -0.11f), new Vector2(-0.05f, -0.09f), new Vector2(0f, -0.09f), 1.4f, 0.23f));
		locationsPortrait.Add(new Parallax_Setings(3, 100f, 28f, 15.2f, new Vector2(0, -0.01f), new Vector2(0.13f, 0.024f), new Vector2(0f, -0.09f), 1.6f, 0.23f));
		locationsPortrait.Add(new Parallax_Setings(3, 60f, 26f, 15.2f, new Vector2(0, -0.098f), new Vector2(0, -0.086f), new Vector2(0f, -0.09f), 1.5f, 0.23f));
		locationsPortrait.Add(new Parallax_Setings(3, 23.8f, 18f, 15.2f, new Vector2(-0.08f, 0), new Vector2(-0.07f, -0.086f), new Vector2(-0.07f, -0.09f), 1.5f, 0.26f));
		locationsPortrait.Add(new Parallax_Setings(3, 150f, 30f, 15.2f, new Vector2(-0.08f, -0.114f), new Vector2(0, -0.1f), new Vector2(0, -0.09f), 1.46f, 0.23f));
		locationsPortrait.Add(new Parallax_Setings(3, 90f, 28f, 15.2f, new Vector2(-0.1f, -0.08f), new Vector2(0.02f, -0.02f), new Vector2(0, -0.03f), 1.5f, 0.23f));
		locationsPortrait.Add(new Parallax_Setings(3, 120f, 32f, 15.2f, new Vector2(-0, -0.096f), new Vector2(0, -0.05f), new Vector2(0, -0.11f), 1.52f, 0.23f));

		// Order matters: the preset must set the depths before RayTracing reads them, and
		// ProectionVP needs the corners RayTracing stores.
		SetMatProperties( (screenAspect > 1.01f));
		RayTracing();
		ProectionVP();
		UpdateShaderKeywords();
	}



	/// <summary>
	/// Picks a random point on a unit sphere scaled by moveRange around the rest position; dividing
	/// x by the aspect narrows horizontal drift, so at aspect 2 the x range is halved.
	/// </summary>
	void nextMove() {
		nextMoveTimer = moveTime;
		Vector3 changedMoveRange = Vector3.Scale(Random.onUnitSphere, moveRange);
		changedMoveRange.x = changedMoveRange.x / screenAspect;
		targCamPos = starCamPos + changedMoveRange;
	}

	void Update() {
		nextMoveTimer -= Time.deltaTime;
		if (nextMoveTimer < 0) {
			nextMove();
		}
			
		Vector3 startPos = transform.position;
		float tiltAmplitudeZ;
		Vector3 targetPos;
		if (paralaxByTilt) {
			
			tiltAmplitudeZ = 0.4f;
			// Moves 4% of the remaining gap each frame, independent of deltaTime: from 0 towards 1
			// it gives 0.04, then 0.0784.
			lowPassInputX = Mathf.Lerp(lowPassInputX, Input.acceleration.x, 0.04f);
			lowPassInputY = Mathf.Lerp(lowPassInputY, Input.acceleration.y, 0.04f);
			// The fixed 0.4 added to y sets a resting tilt that counts as neutral.
			Vector3 tilt = new Vector3(lowPassInputX, lowPassInputY + tiltAmplitudeZ, 0);					

			targetPos = starCamPos + Vector3.Scale(tilt, tiltAmplitude);
			// Lerp clamps its factor, so if deltaTime times tiltSensitivity reaches 1 the camera
			// snaps straight to the target.
			transform.position = Vector3.Lerp(startPos, targetPos, Time.deltaTime * tiltSensitivity);
		} else {									
			// sensitivity is the SmoothDamp smooth time, so larger values follow the random target
			// more slowly.
			transform.position = Vector3.SmoothDamp(startPos, targCamPos, ref velocity, sensitivity);
		}
		ProectionVP();		

		//NEAR
		float xScale_Near = scaleTextures / (VP_NearRU.x - VP_NearLD.x);
		// Subtracting (scale-1)/2 keeps the texture centred; with scaleTextures 2 and a span of 1
		// the scale is 2, the offset is 0.5, and UV 0.5 maps to 0.5×2-0.5 = 0.5.
		float xOffset_Near = (xScale_Near - 1) / 2;
		var speed_Near = parallaxSpeed * xScale_Near;
		Vector2 v0 = new Vector2(xOffset_Near, xOffset_Near);

		// LD.x+RU.x is twice the quad's centre shift. Example: -0.6 and 0.4 sum to -0.2, which
		// gives an x offset of 0.2×speed×aspect minus the centring term.
		Vector2 texOffset = new Vector2(-(VP_NearLD.x + VP_NearRU.x) * speed_Near * worldCam.aspect, -(VP_NearLD.y + VP_NearRU.y) * speed_Near) - v0;
		background.material.SetTextureScale("_Near", new Vector2(xScale_Near, xScale_Near));
		background.material.SetTextureOffset("_Near", texOffset  + new Vector2(nearOffsetX, nearOffsetY));
		//Mid
		float xScale_Mid = scaleTextures / (VP_MidRU.x - VP_MidLD.x);
		float xOffset_Mid = (xScale_Mid - 1) / 2;
		var speed_Mid = parallaxSpeed * xScale_Mid;
		Vector2 v1 = new Vector2(xOffset_Mid, xOffset_Mid);

		Vector2 texOffsetMid = new Vector2(-(VP_MidLD.x + VP_MidRU.x) * speed_Mid * worldCam.aspect, -(VP_MidLD.y + VP_MidRU.y) * speed_Mid) - v1;
		background.material.SetTextureScale("_Mid", new Vector2(xScale_Mid, xScale_Mid));
		background.material.SetTextureOffset("_Mid", texOffsetMid + new Vector2(midOffsetX, midOffsetY));
		//Far
		float xScale_Far = scaleTextures / (VP_FarRU.x - VP_FarLD.x);
		float xOffset_Far = (xScale_Far - 1) / 2;
		var speed_Far = parallaxSpeed * xScale_Far;
		Vector2 v2 = new Vector2(xOffset_Far, xOffset_Far);

		Vector2 texOffsetFar = new Vector2(-(VP_FarLD.x + VP_FarRU.x) * speed_Far * worldCam.aspect, -(VP_FarLD.y + VP_FarRU.y) * speed_Far) - v2;
		background.material.SetTextureScale("_Far", new Vector2(xScale_Far, xScale_Far));
		background.material.SetTextureOffset("_Far", texOffsetFar + new Vector2(farOffsetX, farOffsetY));
	}

	/// <summary>
	/// Z dimension of visible volume of world space during the line tracing 
	/// </summary>
	void RayTracing() {
		// Forces a portrait aspect for the first corner set. A 1.78 aspect becomes 0.5625 here,
		// and the inversion below gives 1.78 again for the landscape set.
		if (worldCam.aspect > 1) {
			worldCam.aspect = 1 / worldCam.aspect;
		}

		wNear_LD_P = worldCam.ViewportToWorldPoint(new Vector3(0, 0, nearZ));//ID_Near_LD
		wNear_RU_P = worldCam.ViewportToWorldPoint(new Vector3(1, 1, nearZ));//ID_Near_RU
		wMid_LD_P = worldCam.ViewportToWorldPoint(new Vector3(0, 0, midZ));
		wMid_RU_P = worldCam.ViewportToWorldPoint(new Vector3(1, 1, midZ));

		wFar_LD_P = worldCam.ViewportToWorldPoint(new Vector3(0, 0, farZ));
		wFar_RU_P = worldCam.ViewportToWorldPoint(new Vector3(1, 1, farZ));

		worldCam.aspect = 1 / worldCam.aspect;

		wNear_LD_L = worldCam.ViewportToWorldPoint(new Vector3(0, 0, nearZ));//ID_Near_LD
		wNear_RU_L = worldCam.ViewportToWorldPoint(new Vector3(1, 1, nearZ));//ID_Near_RU
		wMid_LD_L = worldCam.ViewportToWorldPoint(new Vector3(0, 0, midZ));
		wMid_RU_L = worldCam.ViewportToWorldPoint(new Vector3(1, 1, midZ));
		wFar_LD_L = worldCam.ViewportToWorldPoint(new Vector3(0, 0, farZ));
		wFar_RU_L = worldCam.ViewportToWorldPoint(new Vector3(1, 1, farZ));

		// ResetAspect returns the camera to the aspect derived from the screen, undoing both
		// temporary overrides.
		worldCam.ResetAspect();
	}

	void ProectionVP() {
		Vector3 center = new Vector3(0.5f, 0.5f, 0f);

		// Picks the corner set matching the current camera shape; an aspect of exactly 1 uses the
		// landscape set.
		if (worldCam.aspect < 1) {
			VP_NearLD = worldCam.WorldToViewportPoint(wNear_LD_P + parallaxOffset) - center;
			VP_NearRU = worldCam.WorldToViewportPoint(wNear_RU_P + parallaxOffset) - center;
			VP_MidLD = worldCam.WorldToViewportPoint(wMid_LD_P + parallaxOffset) - center;
			VP_MidRU = worldCam.WorldToViewportPoint(wMid_RU_P + parallaxOffset) - center;
			VP_FarLD = worldCam.WorldToViewportPoint(wFar_LD_P + parallaxOffset) - center;
			VP_FarRU = worldCam.WorldToViewportPoint(wFar_RU_P + parallaxOffset) - center;
		} else {
			VP_NearLD = worldCam.WorldToViewportPoint(wNear_LD_L + parallaxOffset) - center;
			VP_NearRU = worldCam.WorldToViewportPoint(wNear_RU_L + parallaxOffset) - center;
			VP_MidLD = worldCam.WorldToViewportPoint(wMid_LD_L + parallaxOffset) - center;
			VP_MidRU = worldCam.WorldToViewportPoint(wMid_RU_L + parallaxOffset) - center;
			VP_FarLD = worldCam.WorldToViewportPoint(wFar_LD_L + parallaxOffset) - center;
			VP_FarRU = worldCam.WorldToViewportPoint(wFar_RU_L + parallaxOffset) - center;
		}
	}

	void SetMatProperties(bool landscape) {
		List<Parallax_Setings> p_s;

		if(landscape) {
			p_s = locationsLandscape;
		} else {
			p_s = locationsPortrait;
		}
		// The chosen preset replaces the layer count, depths, per-layer offsets, scale and speed
		// in one step.
		numTextures = p_s[location].numTexures;

		farZ = p_s[location].farZ;
		midZ = p_s[location].midZ;
		nearZ = p_s[location].nearZ;

		nearOffsetX = p_s[location].nearOffset.x;
		nearOffsetY = p_s[location].nearOffset.y;
		midOffsetX = p_s[location].midOffset.x;
		midOffsetY = p_s[location].midOffset.y;
		farOffsetX = p_s[location].farOffset.x;
		farOffsetY = p_s[location].farOffset.y;
		scaleTextures = p_s[location].scaleTextures;
		parallaxSpeed = p_s[location].parallaxSpeed;
	}

	/// <summary>
	/// Outlines a rectangle from two opposite corners with Debug.DrawLine, mixing each corner's x
	/// with the other's y.
	/// </summary>
	void DrawDebugQuad(Vector3 LD, Vector3 RU, Color c) {
		Debug.DrawLine(LD, new Vector3(LD.x, RU.y, RU.z), c);
		Debug.DrawLine(new Vector3(LD.x, RU.y, RU.z), RU, c);
		Debug.DrawLine(RU, new Vector3(RU.x, LD.y, LD.z), c);
		Debug.DrawLine(new Vector3(RU.x, LD.y, LD.z), LD, c);
	}

	/// <summary>
	/// All three layer-count keywords are cleared before one is enabled, so only one stays on after
	/// an orientation change.
	/// </summary>
	void UpdateShaderKeywords () {
		background.material.DisableKeyword("ONE_TEX");
		background.material.DisableKeyword("TWO_TEX");
		background.material.DisableKeyword("TREE_TEX");


		switch (numTextures) {
		case 1:
			background.material.EnableKeyword("ONE_TEX");
			break;
		case 2:
			background.material.EnableKeyword("TWO_TEX");
			break;
		// Any count other than 1 or 2 selects the three-texture variant.
		default:
			background.material.EnableKeyword("TREE_TEX");
			break;
		}
		// This keyword is enabled on every call, whatever the texture count.
		background.material.EnableKeyword("TWOTEX");
	}

	/// <summary>
	/// Holds one preset; the constructor takes the texture count, far, mid and near depths, near,
	/// mid and far offsets, scale, then speed.
	/// </summary>
	class Parallax_Setings {
		public int numTexures; public float farZ; public float midZ; public float nearZ; public Vector2 nearOffset; public Vector2 midOffset; public Vector2 farOffset; public float scaleTextures; public float parallaxSpeed;

		public Parallax_Setings(int textures, float fZ, float mZ, float nZ, 
			Vector2 n, Vector2 m, Vector2 f, float scale, float speed) {
			numTexures = textures;
			farZ = fZ; midZ = mZ; nearZ = nZ;
			nearOffset = n; midOffset = m; farOffset = f;
			scaleTextures = scale;
			parallaxSpeed = speed;
		}
	}
}
