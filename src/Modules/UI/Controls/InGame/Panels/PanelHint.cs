/*
 * Sets the text of the hint label.
 */
using Modules.UI.Base;
using UnityEngine;
using UnityEngine.UI;

namespace Modules.UI.Controls.InGame.Panels
{
	public class PanelHint : UIOrientationControlView
	{
		[SerializeField]
		private Text _textHint;

		public void SetHintText(string text)
		{
			this._textHint.text = text;
		}
	}
}
