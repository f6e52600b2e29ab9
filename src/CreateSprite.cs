/*
 * On enable, this passes jarType to the effect, shows the sprite at sprites[jarType − 1], and
 * activates the effect. The sprite itself appears 0.5 seconds later.
 */
using UnityEngine;

public class CreateSprite : MonoBehaviour {
	public int jarType;
	public jarCrashSetter effect;
	public SpriteRenderer sr;
	public Sprite[] sprites;
	void SetType(int type){
			effect.jarType = type;
			sr.sprite = sprites[type-1];
	}

	void OnEnable () {
		SetType (jarType);
		effect.gameObject.SetActive (true);
		Invoke ("SprActivate",(0.5f));
	}

	void SprActivate(){
		sr.gameObject.SetActive (true);
	}
	void Start () {
	
	} 
	
	void Update () {
	
	}
}
