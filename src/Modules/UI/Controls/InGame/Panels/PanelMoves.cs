/*
 * Shows the remaining move count and its title in two separate labels.
 */
using Modules.UI.Base;
using UnityEngine;
using UnityEngine.UI;

namespace Modules.UI.Controls.InGame.Panels
{
	public class PanelMoves : UIOrientationControlView
	{
		[SerializeField]
		private Text _textMovesTitle;
		[SerializeField]
		private Text _lblMoves;

		public void SetMovesCount(int movesCount)
		{
			this._lblMoves.text = movesCount.ToString();
		}

		public void SetMovesTitle(string title)
		{
			this._textMovesTitle.text = title;
		}
	}
}
