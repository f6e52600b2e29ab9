/*
 * Shows a synchronization popup whose only content set in code is the description text. The arrows
 * transform is held as a serialized reference.
 */
using Modules.UI.Base;
using UnityEngine;
using UnityEngine.UI;

namespace Modules.UI.Popups.Synchronization
{
	public class PopupSynchronization : UIPopupView 
	{
		#region fields

		[SerializeField] private Transform _transArrows;
		[SerializeField] private Text _textDescription;

		#endregion

		#region public methods

		public void StartArrowsAnimation()
		{
		}

		public void StopArrowsAnimation()
		{
		}

		public void SetDescriptionText(string text)
		{
			_textDescription.text = text;
		}

		#endregion
	}
}
