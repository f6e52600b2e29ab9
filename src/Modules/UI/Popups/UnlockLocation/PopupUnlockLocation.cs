/*
 * Asks the player to unlock a location through a timer, a price and an ask-friends option. Setters
 * fill the texts, and Setup shows as many key icons as its count. SetTime either formats the timer
 * or, given DateTime.MinValue, marks the location unlocked with three keys. Button handlers
 * forward to three delegate fields that the owner assigns.
 */
using System;
using System.Collections.Generic;
using Modules.UI.Base;
using Modules.UI.Controls.Common.Popups;
using UnityEngine;
using UnityEngine.UI;

namespace Modules.UI.Popups.UnlockLocation
{
	public class PopupUnlockLocation : UIPopupView 
	{
		#region events

		public Action AskFriendsClicked;
		public Action UnlockNowClicked;
		public Action CloseClicked;

		#endregion

		#region fields

		[SerializeField] private Text _textPopupTitle;
		[SerializeField] private Text _textTimerTitle;
		[SerializeField] private Text _textPhizzTitle;
		[SerializeField] private Text _textDescription;
		[SerializeField] private Text _textTimer;
		[SerializeField] private Text _textPrice;
		[SerializeField] private Text _textButtonAskFriends;
		[SerializeField] private Text _textButtonUnlockNow;
		/// <summary>
		/// Key icons in display order. Setup activates them from index 0 upward.
		/// </summary>
		[SerializeField] private List<PanelKeyItem> _keys;

		#endregion

		#region nonpublic methods

		private void OnAskFriendsClicked()
		{
			if (AskFriendsClicked != null) AskFriendsClicked();
		}

		private void OnUnlockNowClicked()
		{
			if (UnlockNowClicked != null) UnlockNowClicked();
		}

		private void OnCloseClicked()
		{
			if (CloseClicked != null) CloseClicked();
		}

		#endregion

		#region public methods

		public void Setup(int amountPhizzwizards)
		{
			// With five keys and a count of 2, keys 0 and 1 show and keys 2 to 4 hide. A count at
			// or above the list size shows all keys, and a count of zero or less hides all.
			for (int i = 0; i < _keys.Count; i++)
			{
				_keys[i].SetObjectActive(i < amountPhizzwizards);
			}
		}

		public void SetPopupTitle(string title)
		{
			_textPopupTitle.text = title;
		}

		public void SetTimerTitle(string title)
		{
			_textTimerTitle.text = title;
		}

		public void SetPhizzTitle(string title)
		{
			_textPhizzTitle.text = title;
		}

		public void SetDescription(string description)
		{
			_textDescription.text = description;
		}

		public void SetPrice(int price)
		{
			_textPrice.text = price.ToString();
		}

		public void SetButtonUnlockNowText(string text)
		{
			_textButtonUnlockNow.text = text;
		}

		public void SetButtonAskFriendsText(string text)
		{
			_textButtonAskFriends.text = text;
		}

		public void SetTime(DateTime time)
		{
			// DateTime.MinValue is treated as the unlocked state. The timer reads "Unlocked" and
			// three keys are shown.
			if (time == DateTime.MinValue)
			{
				_textTimer.text = "Unlocked";
				Setup(3);
				return;
			}

			// A time of 14:05:09 shows as "14h : 05m : 09s". HH is the 24-hour clock hour, so only
			// the time-of-day part is displayed.
			_textTimer.text = string.Format("{0:HH}h : {0:mm}m : {0:ss}s", time);
		}

		public void OnButtonCloseClick()
		{
			OnCloseClicked();
		}

		public void OnButtonAskFriendsClick()
		{
			OnAskFriendsClicked();
		}

		public void OnButtonUnlockNowClick()
		{
			OnUnlockNowClicked();
		}

		#endregion
	}
}
