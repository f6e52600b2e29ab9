/*
 * Shows floating texts at a chosen spot by handing each text to the first idle item in its pool.
 */
using Modules.UI.Base;
using Modules.UI.Controls.Common.Panels.EmotionalText.Items;
using UnityEngine;

namespace Modules.UI.Controls.Common.Panels.EmotionalText
{
	public class PanelEmotionalText : UIViewBase
	{		
		[SerializeField]
		private ItemEmotionalText[] _items;
		
		public void SetPosition(RectTransform rectTransform)
		{
			transform.position = rectTransform.position;
		}

		public void ShowText(string text)
		{			
			if (_items == null || _items.Length == 0)
			{
				return;
			}

			ItemEmotionalText item = null;

			// If every item is still animating, the text is dropped rather than interrupting one.
			for (int i = 0, iMax = _items.Length; i < iMax; i++)
			{
				ItemEmotionalText anItem = _items[i];
				if (anItem.IsShowing == false)
				{
					item = anItem;
					break;
				}
			}

			if (item != null)
			{
				item.Show();
				item.SetText(text);
			}
		}
	}
}
