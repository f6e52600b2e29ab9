/*
 * Draws the overlay above a cell: a cage for LOCKED, a sand sprite for FREEZE, and the empty
 * sprite otherwise. setUpperLevel returns whether an overlay is shown, and reset clears it.
 */
using UnityEngine;
using UnityEngine.UI;

using m3core.v3.game.api;
using m3core.v3.type;

namespace m3core.v3.lt.view
{
	public class UpperLevel : MonoBehaviour
	{	
		public Image spriteRenderer;

		public Sprite empty;
		public Sprite cage;
		public Sprite[] sand;

		public bool setUpperLevel(GEProperty property)
		{
			switch(property.type)
			{
				case TypeElement.LOCKED:
				{
					spriteRenderer.sprite = cage;
					return true;
				}

				case TypeElement.FREEZE:
				{
					// numberLayer is the sand index as is, so layer 0 shows sand[0].
					spriteRenderer.sprite = sand[property.numberLayer];
					return true;
				}
			}

			spriteRenderer.sprite = empty;

			return false;
		}

		public void reset()
		{
			spriteRenderer.sprite = empty;
		}
	}
}
