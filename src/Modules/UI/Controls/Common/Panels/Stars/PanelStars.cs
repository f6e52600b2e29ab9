/*
 * Fills a row of stars, staggering each star's fill, and plays an extra effect when three stars
 * are earned with animation.
 */
using Modules.UI.Base;
using Modules.UI.Controls.Common.Panels.Stars.Items;
using UnityEngine;

namespace Modules.UI.Controls.Common.Panels.Stars
{
	public class PanelStars : UIViewBase
	{
		private const float _delay = 0.24f;

		[SerializeField]
		private ItemStar[]  _items;
		[SerializeField]
		private GameObject  _dreamFlying;

		public void SetStars(int count, bool isAnimate)
		{
		    if (count > _items.Length)
		    {
		        count = _items.Length;
		    }

			_dreamFlying.SetActive(false);

            for (int i = 0, iMax = _items.Length; i < iMax; i++)
            {
                ItemStar itemStar = _items[i];                
                // Each star waits 0.24 s more than the one before, so three stars fill at 0, 0.24
                // and 0.48 s.
                itemStar.SetFill(i < count, isAnimate, i * _delay);
            }

		    if (count == 3)
		    {
				if (isAnimate)
				{
					// Starts at 0.72 s, after the third star's delay.
					Invoke("PlayDreamFlying", 3 * _delay);
				}
		    }
		}

		// Private members.
		private void PlayDreamFlying()
		{
			_dreamFlying.SetActive(true);
		}
	}
}
