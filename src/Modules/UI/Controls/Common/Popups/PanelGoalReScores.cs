/*
 * Shows a single score value as plain text, set through Setup.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Modules.UI.Controls.Common.Popups
{
	public class PanelGoalReScores : MonoBehaviour
	{
		[SerializeField]
		private Text    _textScores;
		
		public void Setup(int scores)
		{
			SetScores(scores);
		}

		private void SetScores(int scores)
		{
			_textScores.text = scores.ToString();
		}
	}
}
