using UnityEngine;

/// <summary>
/// Hides each object in objs in order, destroyTimeStep seconds apart, and plays its child particle
/// system.
/// </summary>
public class hv_crash_test : MonoBehaviour {
    public GameObject[] objs;
    int i;
    public float destroyTimeStep = 0.1f;
    // Use this for initialization
    void Start() {
        for (int g = 0; g < objs.Length; g++) {
            // Example: with a step of 0.1 and 3 objects, the calls happen at 0.1, 0.2 and 0.3 s.
            // Each call handles the next index i, not g.
            Invoke("Explode", destroyTimeStep * (g + 1));
        }
    }

    void Explode()
    {
        // Every entry needs a Renderer and a child ParticleSystem.
        objs[i].GetComponent<Renderer>().enabled=false;
        objs[i].GetComponentInChildren<ParticleSystem>().Play();
        i++;
    }
	
	// Update is called once per frame
	void Update () {
	
	}
}
