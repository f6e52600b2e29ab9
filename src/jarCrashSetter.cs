/*
 * On enable, styles and plays a jar crash effect for jarType. It picks the spiral mesh and smoke
 * color at index jarType − 1 and plays each assigned particle system. On disable it stops them, so
 * the next enable replays them.
 */
using UnityEngine;

public class jarCrashSetter : MonoBehaviour {
	public int jarType;
	public MeshFilter spiralRend;
	public ParticleSystem partsSmoke;
    public ParticleSystem partsSmokeSecondary;
    public ParticleSystem partsFlash;
	public ParticleSystem partsDots;
    public Mesh[] spiralMeshes;
    public Material[] jarMats;
    public Color[] partsSmokeColors;
    /// <summary>
    /// type is 1-based and must index spiralMeshes and partsSmokeColors. Each part is null-checked,
    /// so a prefab may leave any of them unassigned.
    /// </summary>
    void SetType(int type){
        if (spiralRend != null) {
            spiralRend.sharedMesh = spiralMeshes [type - 1];
        }
        if (partsSmoke != null)
        {
            partsSmoke.startColor = partsSmokeColors [type - 1];
            partsSmoke.Play();
        }
        if (partsSmokeSecondary != null)
        {
            partsSmokeSecondary.startColor = partsSmokeColors [type - 1];
            partsSmokeSecondary.Play();
        }
        if (partsFlash != null)
        {
            partsFlash.Play();
        }
        if (partsDots != null) partsDots.Play();
    }
	/// <summary>
	/// CreateSprite writes jarType before activating this object, so this reads the new type.
	/// </summary>
	void OnEnable () {
		SetType (jarType);
	}
	void OnDisable () {
		if (partsSmoke!=null)
		partsSmoke.Stop();
        if (partsSmokeSecondary != null)
            partsSmokeSecondary.Stop();
		if (partsFlash!=null)
		partsFlash.Stop();
		if (partsDots!=null)
		partsDots.Stop();
	}
}
