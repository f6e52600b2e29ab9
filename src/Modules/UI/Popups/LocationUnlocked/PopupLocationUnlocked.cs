/*
 * Popup view for a newly opened chapter, filled from outside. The caller sets its four texts
 * through the setters and calls Setup with a key count to show that many key items. The Continue
 * button's click hook raises ContinueClicked and does nothing else.
 */
using System;
using System.Collections.Generic;
using Modules.UI.Base;
using Modules.UI.Controls.Common.Popups;
using UnityEngine;
using UnityEngine.UI;

namespace Modules.UI.Popups.LocationUnlocked
{
	/// <summary>
	/// Shown when a new chapter opens; Continue leads into it.
	/// </summary>
	public class PopupLocationUnlocked : UIPopupView
	{
		#region events

		public event Action ContinueClicked;

		#endregion

		#region fields

		[SerializeField] private Text _textPopupTitle;
		[SerializeField] private Text _textContentTitle;
		[SerializeField] private Text _textDescription;
		[SerializeField] private Text _textButtonContinue;
		[SerializeField] private List<PanelKeyItem> _keys;

		#endregion

		#region public methods

		/// <summary>
		/// Shows the first amountPhizzwizards key items and hides the rest.
		/// </summary>
		public void Setup(int amountPhizzwizards)
		{
			for (int i = 0; i < _keys.Count; i++)
			{
				// Each item is shown only when its index is below the count. With 5 items and a
				// count of 3, items 0–2 show and 3–4 hide. A count of 0 or less hides all of them,
				// and a count above the list size shows all.
				_keys[i].SetObjectActive(i < amountPhizzwizards);
			}
		}

		public void SetPopupTitle(string title) { _textPopupTitle.text = title; }

		public void SetContentTitle(string title) { _textContentTitle.text = title; }

		public void SetDescription(string description) { _textDescription.text = description; }

		public void SetButtonContinueText(string text) { _textButtonContinue.text = text; }

		/// <summary>
		/// The null check makes a click with no subscriber a no-op instead of a
		/// NullReferenceException.
		/// </summary>
		public void OnButtonContinueClick() { if (ContinueClicked != null) ContinueClicked(); }

		#endregion
	}
}
