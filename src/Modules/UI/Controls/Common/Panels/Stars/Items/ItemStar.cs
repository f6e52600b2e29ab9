/*
 * Draws one star as empty, filled at once, or filled after a delay.
 */
using Modules.UI.Base;
using UnityEngine;
using UnityEngine.UI;

namespace Modules.UI.Controls.Common.Panels.Stars.Items
{
	public class ItemStar : UIViewBase
	{
		[SerializeField]
		private Image       _imageEmpty;
		[SerializeField]
		private GameObject  _imageFilled;
		[SerializeField]
		private GameObject  _imageFill;

		public void SetFill(bool isFill, bool isAnimate, float delay)
		{
			_imageFill.SetActive(false);
			// The static filled image shows only when there is no animation. Animated stars
			// instead show the fill image when the delayed FillStar call runs.
			_imageFilled.SetActive(isFill && !isAnimate);
			
			if (isFill)
			{
				if (isAnimate)
				{
					Invoke("FillStar", delay);
				}
			}
		}

		// Private members.
		private void FillStar()
		{
			_imageFill.SetActive(true);
		}
	}
}
