/*
 * Shows one score star. Checking plays the check animation. Unchecking resets the images to the
 * plain look: the unchecked star is shown and opaque, the checked fill is empty and the shine is
 * transparent. The image helpers skip null images, so any of the three may be left unassigned.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Modules.UI.Controls.InGame.Panels.Scores
{
	public class ItemScoresStar : MonoBehaviour
	{
		[SerializeField]
		private Animation _checkStarAnimation;
		[SerializeField]
		private Image _notCheckedStarImage;
		[SerializeField]
		private Image _checkedStarImage;
		[SerializeField]
		private Image _shineStarImage;

		public void SetChecked(bool isChecked)
		{
			// Any running animation is stopped before either branch, so unchecking mid-animation
			// leaves the reset values in place.
			if (this._checkStarAnimation.isPlaying)
			{
				this._checkStarAnimation.Stop();
			}
			if (isChecked)
			{
				this._checkStarAnimation.Play();
				return;
			}
			this.SetImageEnabled(this._notCheckedStarImage, true);
			this.SetImageAlpha(this._notCheckedStarImage, 1f);
			this.SetImageFillAmount(this._checkedStarImage, 0f);
			this.SetImageAlpha(this._shineStarImage, 0f);
		}

		private void SetImageAlpha(Image image, float alpha)
		{
			if (image == null)
			{
				return;
			}
			Color color = image.color;
			color.a = alpha;
			image.color = color;
		}

		private void SetImageFillAmount(Image image, float fillAmount)
		{
			if (image == null)
			{
				return;
			}
			image.fillAmount = fillAmount;
		}

		private void SetImageEnabled(Image image, bool isEnabled)
		{
			if (image == null)
			{
				return;
			}
			image.gameObject.SetActive(isEnabled);
		}
	}
}
