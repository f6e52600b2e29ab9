/*
 * Draws one level target: an icon chosen by target type and, for element targets, by element type
 * and color, plus the needed and collected counts and a completion mark. Types with no matching
 * case fall back to the empty sprite.
 */
using UnityEngine;
using UnityEngine.UI;

using m3core.v3.cmp;
using m3core.v3.type;

namespace m3core.v3.lt.view
{
	public class TrSettingView : MonoBehaviour 
	{
		public Image image;
		public Text labelNeedCollection;
		public Text labelCollection;

		public GameObject markComplete;

		public Sprite empty;
		public Sprite imgBoots;
		public Sprite imgSubstrate;
		public Sprite imgScore;
		public Sprite imgHightScore;
		public Sprite[] jewels;

		public void setTrSetting(TrSetting setting)
		{
			image.sprite = getSprite(setting);
			labelNeedCollection.text = setting.needToCollected + "";
			labelCollection.text = setting.collected + "";

			// The mark shows only on exact equality; 12 collected against 10 needed hides it.
			markComplete.SetActive(setting.needToCollected == setting.collected);
		}

		private Sprite getSprite(TrSetting setting)
		{
			switch(setting.type)
			{
				case TypeTrSetting.ELEMENT:
				{
					return getSpriteForElement(setting);
				}

				case TypeTrSetting.FLOOR:
				{
					return imgSubstrate;
				}

				case TypeTrSetting.SCORE:
				{
					return imgHightScore;
				}

				case TypeTrSetting.USER_SCORE:
				{
					return imgScore;
				}
			}

			return empty;
		}

		private Sprite getSpriteForElement(TrSetting setting)
		{
			switch(setting.component.typeElement)
			{
				case TypeElement.GRAB:
				{
					return imgBoots;
				}

				case TypeElement.TROGGLEHUMPERS:
				case TypeElement.JEWEL:
				{
					// Colors start at 1: color 1 uses jewels[0], color 2 uses jewels[1].
					return jewels[setting.component.color - 1];
				}
			}

			return empty;
		}
	}
}
