/*
 * Moves pooled trail objects from a start point to a target point over time. Start creates twenty
 * inactive copies of the prefab, with per-slot arrays for start, target and progress. Emite claims
 * the next slot in turn, then places, colours and activates it. Update advances every active slot
 * along an eased curve, hides slots that have finished, and stops once none are left. Emite relies
 * on the arrays that Start builds.
 */
using UnityEngine;

public class GoalTrailSystem : MonoBehaviour
{
	private const int       poolSize = 20;
	
	private const float     speed = 0.8f;
	private const float     _z = -10f;

	[SerializeField]
	private GameObject      _goalTrailPrefub;

	// Private members.
	private GameObject[]    _trails;
	private float[]         _lerpFactors;
	private Vector2[]       _targets;
	private Vector2[]       _starts;
	private TrailsSetColor[] _colorSetter;

	private int             _currentTrail;
	private bool            _isAnimate;
	
	private void Start()
	{
		_trails = new GameObject[poolSize];
		_lerpFactors = new float[poolSize];
		_targets = new Vector2[poolSize];
		_starts = new Vector2[poolSize];
		_colorSetter = new TrailsSetColor[poolSize];
		
		for (int i = 0; i < poolSize; i++)
		{
			_lerpFactors[i] = 1.0f;
			_targets[i] = Vector2.zero;
			_starts[i] = Vector2.zero;
			
			_trails[i] = (GameObject)Instantiate(
				_goalTrailPrefub,
				Vector3.zero,
				Quaternion.identity
				);
			_trails[i].SetActive(false);

			_colorSetter[i] = _trails[i].GetComponent<TrailsSetColor>();
		}
	}
	
	public void Emite(Vector2 startPos, Vector2 targetPos, Color32 trailColor)
	{
		_lerpFactors[_currentTrail] = 0;
		_targets[_currentTrail] = targetPos;
		_starts[_currentTrail] = startPos;
		_trails[_currentTrail].transform.position = new Vector3(startPos.x, startPos.y, _z);

		_trails[_currentTrail].SetActive(true);
		_colorSetter[_currentTrail].SetColor(trailColor);

		// The index wraps after slot 19, so a twenty-first trail still in flight restarts the
		// oldest one.
		_currentTrail++;
		if (_currentTrail >= poolSize)
		{
			_currentTrail = 0;
		}

		_isAnimate = true;
	}

	private void Update()
	{
		if (_isAnimate)
		{
			float deltaTime = Time.deltaTime * speed;
			_isAnimate = false;

			for (int i = 0; i < poolSize; i++)
			{
				if (_lerpFactors[i] < 1)
				{
					_lerpFactors[i] += deltaTime;
					_isAnimate = true;
					
					// With speed 0.8, progress goes from 0 to 1 in 1.25 seconds. The factor runs
					// from -0.14 at 0 to 1.14 at 1, and Vector2.Lerp clamps it, so the trail holds
					// at the start briefly and reaches the target before progress ends.
					float factor = 0.5f - 0.64f * Mathf.Cos(_lerpFactors[i] * Mathf.PI);
					Vector2 newPos = Vector2.Lerp(_starts[i], _targets[i], factor);
					_trails[i].transform.position = new Vector3(newPos.x, newPos.y, _z);
				}
				else
				{	
					_trails[i].SetActive(false);
				}
			}
		}
	}

	private void OnDestroy()
	{
		for (int i = 0; i < poolSize; i++)
		{
			Destroy(_trails[i]);	
		}
	}
}
