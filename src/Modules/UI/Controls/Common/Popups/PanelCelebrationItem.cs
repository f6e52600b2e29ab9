/*
 * Holds the level title, number and completion texts of a celebration panel. Setup fills all
 * three, and SetPanelVisible shows or hides the panel by toggling its own GameObject.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Modules.UI.Controls.Common.Popups
{
	public class PanelCelebrationItem : MonoBehaviour
	{
		[SerializeField]
		private Text _textLevelTitle;
		[SerializeField]
		private Text _textLevelNumber;

		[SerializeField]
		private Text _textLevelComplete;

		public void Setup(
			string textLevelTitle, 
			string textLevelNumber,
			string textLevelCompleted
			)
		{
			SetLevelTitleText(textLevelTitle);
			SetLevelNumberText(textLevelNumber);
			SetLevelCompletedText(textLevelCompleted);
		}

		public void SetLevelTitleText(string title)
		{
			_textLevelTitle.text = title;
		}

		public void SetLevelNumberText(string number)
		{
			_textLevelNumber.text = number;
		}

		public void SetLevelCompletedText(string text)
		{
			_textLevelComplete.text = text;
		}

		/// <summary>
		/// Deactivating the GameObject also hides its children and stops this component's updates.
		/// </summary>
		public void SetPanelVisible(bool isVisible)
		{
			gameObject.SetActive(isVisible);
		}
	}
}
