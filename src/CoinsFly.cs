/*
 * Steers a particle system's particles toward a target point on the XY plane and fades them as
 * they get close. Play stores the target and the starting distance, then emits 15 particles. Each
 * frame, Update reads the live particles, blends each velocity toward the target, sets each alpha
 * from its remaining-distance ratio and writes the particles back. Start must size the particle
 * buffer before Update reads into it.
 */
using UnityEngine;

public class CoinsFly : MonoBehaviour
{
	[SerializeField]
	private ParticleSystem _coinsSystem;
	[SerializeField]
	private float particlsSpeed = 150f;
	[SerializeField]
	private float gravity = 2.7f;
	[SerializeField]
	private float FadeZone = 320f;
	[SerializeField]
	private float InvisbleZone = 24f;
	private ParticleSystem.Particle[] _particles;
	private Vector3 _target;
	private float _startDist;

	private void Start()
	{
		this._target = Vector3.zero;
		if (this._particles == null || this._particles.Length < this._coinsSystem.maxParticles)
		{
			this._particles = new ParticleSystem.Particle[this._coinsSystem.maxParticles];
		}
	}

	public void Play(Vector3 targetPos)
	{
		this._target = new Vector3(targetPos.x, targetPos.y, 0f);
		Vector3 vector = this._target - this._coinsSystem.transform.position;
		// The small addition keeps the ratio in Update from dividing by zero when the target sits
		// exactly on the emitter.
		this._startDist = vector.magnitude + 0.001f;
		this._coinsSystem.Emit(15);
	}

	private void Update()
	{
		int num = this._coinsSystem.GetParticles(this._particles);
		if (num == 0)
		{
			return;
		}
		float smoothDeltaTime = Time.smoothDeltaTime;
		for (int i = 0; i < num; i++)
		{
			Vector3 vector = this._target - this._particles[i].position;
			Vector3 vector2 = this._coinsSystem.transform.position - this._particles[i].position;
			vector2.z = 0f;
			vector.z = 0f;
			Vector3 a = vector.normalized * this.particlsSpeed;
			float magnitude = vector.magnitude;
			float num2 = magnitude / this._startDist;
			// The blend rate grows as a particle nears the target. For example, at halfway (ratio
			// 0.5) it is 2.7 + 0.5 × 8 = 6.7 times the frame time, and at the target it is 10.7.
			this._particles[i].velocity = Vector3.Lerp(this._particles[i].velocity, a, smoothDeltaTime * (this.gravity + Mathf.Clamp(1f - num2, 0f, 1f) * 8f));
			Color32 startColor = this._particles[i].startColor;
			// Alpha is ratio × 320 − 24, clamped to 0..255. At the start (ratio 1) that gives 296,
			// clamped to 255. Below a ratio of 0.075 it is 0, so coins vanish just before reaching
			// the target.
			startColor.a = (byte)Mathf.Clamp(num2 * this.FadeZone - this.InvisbleZone, 0f, 255f);
			this._particles[i].startColor = startColor;
			// A lifetime of zero removes particles that have moved past the start distance away
			// from the emitter.
			if (vector2.magnitude > this._startDist + 0.5f)
			{
				this._particles[i].lifetime = 0f;
			}
		}
		// Only the first num entries are written back, so unused buffer slots are ignored.
		this._coinsSystem.SetParticles(this._particles, num);
	}
}
