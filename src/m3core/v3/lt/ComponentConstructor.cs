/*
 * Works as an editor row for one TrSetting. It shows the colour of the setting's component as a
 * sprite and the collect count in an input field, and writes user changes back into the setting.
 * isCanChange is cleared while code fills the input, so changeNeedToCollect ignores that
 * code-driven write.
 */
using UnityEngine;
using UnityEngine.UI;
using m3core.v3.api;
using m3core.v3.type;
using m3core.v3.impl;
using m3core.v3.cmp;

namespace m3core.v3.lt
{
	public class ComponentConstructor : MonoBehaviour
	{
        // ------------------------------- Variable ------------------------------ //
        private bool isCanChange;

        // ------------------------------- Inspector ------------------------------ //
        public Image iconJewele;

		public InputField numeric;

		public TrSetting setting;

		public Sprite[] sprites;

		// ------------------------------- Properties ------------------------------ //
		public TrComponent component
		{ 
			get {
				return setting.component;
			}
		}

		// ------------------------------- Function ------------------------------ //
		public void setSetting(TrSetting setting)
		{
			// Blocks changeNeedToCollect until both views are filled from the new setting.
			this.isCanChange = false;

			this.setting = setting;
			this.setColor(this.component.colorCmp);
			this.setNeedToCollect(setting.needToCollected);

			this.isCanChange = true;
		}

		public void changeColor()
		{
			// Colours run from 1 to sprites.Length and wrap around; with 4 sprites, 4 goes to 5
			// and then back to 1.
			this.component.colorCmp += 1;
			if (this.component.colorCmp > this.sprites.Length)
			{
				this.component.colorCmp = 1;
			}				

			this.setColor(this.component.colorCmp);
		}

		public void changeNeedToCollect(string value)
		{
			if (this.isCanChange)
			{
				// Empty or non-numeric input counts as 0.
				int count;
				int.TryParse(value, out count);
				this.setting.needToCollected = count;
			}
		}

		public void setNeedToCollect(int value)
		{
			this.isCanChange = false;
			// The flag is off while the text is set, so the input's change handler does not store
			// the value back.
			this.numeric.text = value + string.Empty;
			this.isCanChange = true;
		}

		public void setColor(int color)
		{
			// Colour n uses sprites[n-1]. The component's current colour is read, and every caller
			// here passes that same value as the argument.
			this.iconJewele.sprite = this.sprites[this.component.colorCmp - 1];
		}
	}
}
