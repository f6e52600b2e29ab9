/*
 * Shows the outcome of a purchase. Callers fill each text and image through its setter, and the
 * continue handler raises ContinueClicked so the owner decides what happens next.
 */
using System;
using Modules.UI.Base;
using UnityEngine;
using UnityEngine.UI;

namespace Modules.UI.Popups.ResultPurchase
{
	public class PopupResultPurchase : UIPopupView 
	{
		#region events

		/// <summary>
		/// This is a plain delegate field rather than an event, so any holder can assign or invoke
		/// it directly. Assigning with = replaces earlier handlers.
		/// </summary>
		public Action ContinueClicked;

		#endregion

		#region fields

		[SerializeField] private Text _textTitle;
		[SerializeField] private Text _textAmount;
		[SerializeField] private Text _textDescription;
		[SerializeField] private Image _imagePurchaseIcon;
		[SerializeField] private Image _imageDescriptionState;
		[SerializeField] private Text _textButton;

		#endregion

		#region nonpublic methods

		private void OnContinueClicked()
		{
			if (ContinueClicked != null) ContinueClicked();
		}

		#endregion

		#region public methods

		public void SetAmount(int amount)
		{
			// Prefixes a plus sign, so an amount of 50 is shown as "+50".
			_textAmount.text = "+" + amount;
		}

		public void SetDescription(string description)
		{
			_textDescription.text = description;
		}

		public void SetTitle(string title)
		{
			_textTitle.text = title;
		}

		public void SetPurchasePicture(Sprite picture)
		{
			_imagePurchaseIcon.sprite = picture;
		}

		public void SetPurchaseState(Sprite state)
		{
			_imageDescriptionState.sprite = state;
		}

		public void SetButtonText(string text)
		{
			_textButton.text = text;
		}

		public void OnButtonContinueClick()
		{
			OnContinueClicked();
		}

		#endregion
	}
}
