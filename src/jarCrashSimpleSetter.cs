/*
 * On enable, tints one particle system with partsColors[jarType − 1] and plays it; on disable,
 * stops it.
 */
using UnityEngine;

public class jarCrashSimpleSetter : MonoBehaviour {
    public int jarType;
    public ParticleSystem parts;
    public Color[] partsColors;
    void SetType(int type)
    {
       parts.startColor = partsColors[type - 1];
        parts.Play();
    }
    void OnEnable()
    {
        SetType(jarType);
    }
    void OnDisable()
    {
        parts.Stop();
    }
}
