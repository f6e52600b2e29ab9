/*
 * Draws the score label, the fill bar and the star icons for a score target. Setup reads the
 * current score and the star thresholds, then loads the first star's band. SetScoresCount moves to
 * later bands as stars are earned and maps the score within the band onto that star's section of
 * the bar. Each nonzero SetScores starts a pulse, and Update decays up to five overlapping wave
 * timers plus a phase timer to scale the label until all reach zero.
 */
using System;
using System.Collections.Generic;
using Modules.UI.Base;
using Modules.UI.Controls.InGame.Panels.Scores;
using m3core.v3.api;
using m3core.v3.cmp;
using m3core.v3.type;
using UnityEngine;
using UnityEngine.UI;

namespace Modules.UI.Controls.InGame.Panels
{
	/// <summary>
	/// Holds the fillAmount range one star's band covers on the bar. It is indexed in the same
	/// order as the target's star thresholds.
	/// </summary>
	[Serializable]
	public class StarProgressInterval
	{
		public float Min;
		public float Max;
	}

	public class PanelScores : UIViewBase
	{
		private const float WavesSpeed = 0.8f;
		private const float AnimationSpeed = 4f;
		private const int _waves = 5;
		[SerializeField]
		private Text _textTitle;
		[SerializeField]
		private Text _lblScores;
		[SerializeField]
		private Image _scoresBar;
		[SerializeField]
		private ItemScoresStar[] _stars;
		[SerializeField]
		private StarProgressInterval[] _starProgressIntervals;
		private float _currentStarMinProgress;
		private float _currentStarMaxProgress;
		private List<StarBorder> _starsLimits;
		private int _starsLimitsCount;
		private bool _starsLimitsSuccess;
		private int _currentStarIndex;
		private int _currentStarLimitMinScores;
		private int _currentStarLimitMaxScores;
		/// <summary>
		/// Fraction of the current band already scored: 0 at the band's lower score, 1 at its
		/// upper.
		/// </summary>
		private float _currentStarLimitScoresRatio;
		private int _currentScore;
		private bool _isAnimateScore;
		private float[] _waveTimers;
		private int _waveSwitch;
		private float _phaseTimer;
		private Vector3 _defaultScale;

		private void Start()
		{
			// The pulse scales relative to this captured scale, so the label returns to its
			// designed size.
			this._defaultScale = this._lblScores.rectTransform.localScale;
			this._isAnimateScore = false;
			this._phaseTimer = 0f;
			this._waveSwitch = 0;
			// Five slots form a ring of overlapping pulses.
			this._waveTimers = new float[_waves];
			for (int i = 0; i < _waves; i++)
			{
				this._waveTimers[i] = 0f;
			}
		}

		public void SetScoresTitle(string title)
		{
			this._textTitle.text = title;
		}

		public void UpdateScores()
		{
			this.SetScores(this._currentScore);
		}

		public void SetScores(int scores)
		{
			this._lblScores.text = scores.ToString();
			// A zero score updates the text without starting a pulse.
			if (scores == 0)
			{
				return;
			}
			this._isAnimateScore = true;
			this._phaseTimer = 1f;
			// Timers are reused as a ring. A sixth pulse before the others fade overwrites the
			// oldest slot.
			this._waveTimers[this._waveSwitch] = 1f;
			this._waveSwitch++;
			if (this._waveSwitch >= _waves)
			{
				this._waveSwitch = 0;
			}
		}

		public void SetStarChecked(int index, bool isChecked)
		{
			this._stars[index].SetChecked(isChecked);
		}

		public void UpdateProgress()
		{
			// For example, with an interval of 0.2..0.5 and a ratio of 0.4, the fill is 0.2 + 0.4
			// × 0.3 = 0.32.
			float progress = this._currentStarMinProgress + this._currentStarLimitScoresRatio * (this._currentStarMaxProgress - this._currentStarMinProgress);
			this.SetProgress(progress);
		}

		public void SetProgress(float progress)
		{
			this._scoresBar.fillAmount = progress;
		}

		public void Setup(ITarget target)
		{
			TrSetting setting = target.findSetting(TypeTrSetting.USER_SCORE);
			this._currentScore = setting.collected;
			this._starsLimits = target.stars;
			this._starsLimitsCount = this._starsLimits.Count;
			this._starsLimitsSuccess = false;
			this._currentStarLimitScoresRatio = 0f;
			this._currentStarLimitMinScores = 0;
			this._currentStarLimitMaxScores = 0;
			this._currentStarMinProgress = 0f;
			this._currentStarMaxProgress = 0f;
			this._currentStarIndex = 0;
			// On the first call the previous maximum is 0, so the band runs from 0 to the first
			// star's points.
			this.ChangeCurrentStarLimit();
			for (int i = 0; i < this._starsLimitsCount; i++)
			{
				// Only as many icons as there are thresholds are reset; extra icons keep their
				// state.
				this.SetStarChecked(i, false);
			}
			this.UpdateScores();
			this.UpdateProgress();
		}

		public void SetScoresCount(int scoresCount, bool starsChecked, List<int> starsCheckedIndexes, bool starsSuccess)
		{
			this._currentScore = scoresCount;
			this._starsLimitsSuccess = starsSuccess;
			if (starsChecked)
			{
				int count = starsCheckedIndexes.Count;
				// Advances by the number of stars just earned and then loads that star's band
				// once.
				this._currentStarIndex += count;
				this.ChangeCurrentStarLimit();
				for (int i = 0; i < count; i++)
				{
					int index = starsCheckedIndexes[i];
					this.SetStarChecked(index, true);
				}
			}
			if (!this._starsLimitsSuccess)
			{
				// For example, a band of 1000..2500 with a score of 1600 gives 600 / 1500 = 0.4.
				int scoreInRange = this._currentScore - this._currentStarLimitMinScores;
				int rangeWidth = this._currentStarLimitMaxScores - this._currentStarLimitMinScores;
				this._currentStarLimitScoresRatio = (float)scoreInRange / (float)rangeWidth;
				this.UpdateProgress();
			}
			else
			{
				// Once every star is earned, the bar is simply full.
				this.SetProgress(1f);
			}
			this.UpdateScores();
		}

		private void ChangeCurrentStarLimit()
		{
			// Past the last star the current band is kept as it is.
			if (this._currentStarIndex > this._starsLimitsCount - 1)
			{
				return;
			}
			// Bands chain together: the previous upper score becomes the new lower score.
			this._currentStarLimitMinScores = this._currentStarLimitMaxScores;
			this._currentStarLimitMaxScores = this._starsLimits[this._currentStarIndex].numberPoints;
			StarProgressInterval interval = this._starProgressIntervals[this._currentStarIndex];
			this._currentStarMinProgress = interval.Min;
			this._currentStarMaxProgress = interval.Max;
		}

		private void Update()
		{
			if (this._isAnimateScore)
			{
				bool isFinished = true;
				for (int i = 0; i < _waves; i++)
				{
					// Waves decay at 0.8 per second, so a fresh wave lasts 1.25 s. The phase runs
					// at 4 per second, so it lasts 0.25 s.
					this._waveTimers[i] -= Time.deltaTime * WavesSpeed;
					if (this._waveTimers[i] < 0f)
					{
						this._waveTimers[i] = 0f;
					}
					else
					{
						isFinished = false;
					}
				}
				this._phaseTimer -= Time.deltaTime * AnimationSpeed;
				if (this._phaseTimer < 0f)
				{
					this._phaseTimer = 0f;
				}
				else
				{
					isFinished = false;
				}
				float wavesStrength = 0f;
				for (int j = 0; j < _waves; j++)
				{
					wavesStrength += this._waveTimers[j] * this._waveTimers[j];
				}
				// sin(phase·π) is 0 at phase 1 and 0 and peaks at 0.5. The amplitude is the mean
				// of the squared wave timers. At the peak, one wave has decayed to 0.9, giving
				// 0.81 / 5 ≈ 0.16, so the scale is about 1.16.
				float scale = 1f + Mathf.Sin(this._phaseTimer * Mathf.PI) * (wavesStrength / _waves);
				this._lblScores.rectTransform.localScale = Vector3.Scale(this._defaultScale, new Vector3(scale, scale, 1f));
				// The phase ends at 0, so the last frame leaves the scale at exactly 1.
				if (isFinished)
				{
					this._isAnimateScore = false;
				}
			}
		}
	}
}
