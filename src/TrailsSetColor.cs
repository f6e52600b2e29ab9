/*
 * Applies one color as the start color of all three trail particle systems.
 */
using UnityEngine;

public class TrailsSetColor : MonoBehaviour {
	[SerializeField]
	private ParticleSystem GoalTrail;
	[SerializeField]
	private ParticleSystem Trail;
	[SerializeField]
	private ParticleSystem TrailDots;


   public void SetColor (Color32 color) {
		GoalTrail.startColor = color;
		Trail.startColor = color;
		TrailDots.startColor = color;
	}
}
