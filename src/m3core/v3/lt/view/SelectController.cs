/*
 * Shows or hides one cell's highlight image by TypeSelect and tints it. NO_SELECT hides the image,
 * and SELECT_1, SELECT_2 and SELECT_3 use colorDefault, colorAction_1 and colorAction_2. Any other
 * value keeps the image visible with its old color.
 */
using m3core.v3.type;

using UnityEngine;
using UnityEngine.UI;

namespace m3core.v3.lt.view
{
	public class SelectController : MonoBehaviour
	{	
		public Image select;
		public Color colorDefault;
		public Color colorAction_1;
		public Color colorAction_2;

		public void setSelectType(TypeSelect type)
		{
			select.gameObject.SetActive(type != TypeSelect.NO_SELECT);

			switch(type)
			{
				case TypeSelect.SELECT_1:
				{
					select.color = colorDefault;
					break;
				}

				case TypeSelect.SELECT_2:
				{
					select.color = colorAction_1;
					break;
				}

				case TypeSelect.SELECT_3:
				{
					select.color = colorAction_2;
					break;
				}
			}
		}
	}
}
