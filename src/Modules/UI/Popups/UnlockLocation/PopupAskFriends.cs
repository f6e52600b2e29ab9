/*
 * Builds a list of friend rows and tracks which of them the player has ticked. Setup first clears,
 * then copies the row template once per friend, skipping the current player. It hooks each row's
 * ToggleChangeClicked into Item_ToggleChangeClicked, which maintains _selectedFriends. Send and
 * Close only raise events, and the listener reads the selection through GetSelectedFriends. Clear
 * unhooks and destroys every row, so Setup can run again without doubled rows or stale handlers.
 */
using System;
using System.Collections.Generic;
using Common.Tools.Singleton;
using Modules.App.Context;
using Modules.App.Services.Facebook;
using Modules.UI.Base;
using Modules.UI.Controls.Common.Popups;
using UnityEngine;
using UnityEngine.UI;

namespace Modules.UI.Popups.UnlockLocation
{
	/// <summary>
	/// Lists the player's friends with a toggle each, so the player can ask the selected ones for
	/// lives or keys. One row is copied from the row template per friend.
	/// </summary>
	public class PopupAskFriends : UIPopupView
	{
		#region events

		public event Action CloseClicked;
		public event Action SendClicked;

		#endregion

		#region fields

		[SerializeField] private Text _textTitle;
		[SerializeField] private Text _textToggleAllFriendsTitle;
		[SerializeField] private Text _textToggleLORVOZAFriendsTitle;
		[SerializeField] private Text _textAllSelect;
		[SerializeField] private Text _textButtonSend;
		[SerializeField] private Image _imageButtonIcon;
		[SerializeField] private PanelFriendItem _panelFriendItem;
		[SerializeField] private Transform _panelContent;

		/// <summary>
		/// These are the rows this popup created and owns. Clear destroys them, so no row outlives
		/// a re-Setup.
		/// </summary>
		private readonly List<PanelFriendItem> _items = new List<PanelFriendItem>();
		private readonly List<FBFriend> _selectedFriends = new List<FBFriend>();

		#endregion

		#region public methods

		public void Setup(List<FBFriend> friends)
		{
			// Clearing first drops the previous rows and selection, so calling Setup twice shows
			// each friend once.
			Clear();

			var spriteProvider = MonoSingleton<AppContext>.Instance.SpriteProvider;
			foreach (var friend in friends)
			{
				// The friends list also holds the player (for the leaderboards); only friends are asked.
				if (friend.IsCurrent)
					continue;
				PanelFriendItem item = Instantiate(_panelFriendItem);
				item.transform.SetParent(_panelContent);
				// SetParent keeps the world transform by default, which can change the local
				// scale. Resetting it to one makes the row take the content panel's scale.
				item.transform.localScale = Vector3.one;
				item.gameObject.SetActive(true);
				item.Setup(spriteProvider, friend);
				item.ToggleChangeClicked += Item_ToggleChangeClicked;
				_items.Add(item);
			}
		}

		public List<FBFriend> GetSelectedFriends()
		{
			// This returns a copy. Later toggles do not change a list the caller already holds,
			// and the caller cannot edit the popup's selection.
			return new List<FBFriend>(_selectedFriends);
		}

		public void Clear()
		{
			foreach (var item in _items)
			{
				// Each row is unhooked before it is destroyed, so a row being torn down cannot
				// call back into this popup.
				item.ToggleChangeClicked -= Item_ToggleChangeClicked;
				item.Clear();
				Destroy(item.gameObject);
			}
			_items.Clear();
			_selectedFriends.Clear();
		}

		public void SetTitle(string text) { _textTitle.text = text; }

		public void SetToggleAllFriendsTitleText(string text) { _textToggleAllFriendsTitle.text = text; }

		public void SetToggleLORVOZAFriendsTitleText(string text) { _textToggleLORVOZAFriendsTitle.text = text; }

		public void SetAllSelectText(string text) { _textAllSelect.text = text; }

		public void SetButtonSendText(string text) { _textButtonSend.text = text; }

		public void SetButtonIcon(Sprite sprite) { _imageButtonIcon.sprite = sprite; }

		/// <summary>
		/// Selects or deselects every friend through its row toggle.
		/// </summary>
		public void OnToggleAllSelectClick(bool isOn)
		{
			foreach (var item in _items)
			{
				item.SetToggle(isOn);
			}
		}

		public void OnButtonCloseClick() { if (CloseClicked != null) CloseClicked(); }

		public void OnButtonSendClick() { if (SendClicked != null) SendClicked(); }

		#endregion

		#region nonpublic methods

		private void Item_ToggleChangeClicked(FBFriend friend, bool isOn)
		{
			// Removing first and then adding keeps each friend in the list at most once. Ticking a
			// friend twice leaves one entry, and unticking a friend who is not listed is a no-op.
			// A re-ticked friend moves to the end of the list.
			_selectedFriends.Remove(friend);
			if (isOn)
			{
				_selectedFriends.Add(friend);
			}
		}

		#endregion
	}
}
