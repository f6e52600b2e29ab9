/*
 * Fades the sprite's alpha in over appearTime and leaves it unchanged during appearedPeriod, then
 * fades it out over disappearTime. With the defaults, alpha reaches 0 at 1.6 s and stays there,
 * since Lerp clamps its factor.
 */
using UnityEngine;

public class SpriteAppearFade : MonoBehaviour {
	public SpriteRenderer SpriteRend;
	private float timer;
    public float appearTime = .3f;
    public float appearedPeriod = 1f;
    public float disappearTime = .3f;

	void Start () {
		
	}
	
	void OnEnable () {
		timer = 0;
	}
	
	void Update () {
		Color col = SpriteRend.color;
		timer += Time.deltaTime;
        if(timer < appearTime) {
			col.a = Mathf.Lerp(0,1,(timer)/appearTime);
		} else if(timer > appearTime+appearedPeriod) {
            col.a = Mathf.Lerp(1, 0, ( timer - appearTime - appearedPeriod) / disappearTime);
        }
		SpriteRend.color = col;
	}
}
