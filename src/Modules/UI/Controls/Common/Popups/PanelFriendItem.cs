/*
 * Shows one friend in a selectable list and reports toggle changes. Setup stores the friend and
 * the sprite provider, fills the name and picture, and subscribes to the toggle. Clear removes
 * that subscription and drops both references, undoing what Setup added.
 */
using System;
using Modules.App.Services.Facebook;
using Modules.App.Services.Resource;
using UnityEngine;
using UnityEngine.UI;

namespace Modules.UI.Controls.Common.Popups
{
	public class PanelFriendItem : MonoBehaviour
	{
		[SerializeField]
		private Text        _textName;
		[SerializeField]
		private Image       _imageUserPicture;
		[SerializeField]
		private Toggle      _toggleSelect;

		public event Action<FBFriend, bool> ToggleChangeClicked;
		
		// Private members.
		private FBFriend            _currentUser;

		private SpriteProvider      _spriteProvider;

		// Public members
		public string GetPlayerID
		{
			get
			{
				// Valid only between Setup and Clear, since Clear sets the friend to null.
				return _currentUser.ID;
			}
		}

		public void Setup(SpriteProvider spriteProvider, FBFriend user)
		{
			_currentUser = user;
			_spriteProvider = spriteProvider;

			SetUserFullName(_currentUser.Name, string.Empty);
			SetUserPicture(user.Sprite);

			_toggleSelect.onValueChanged.AddListener(OnToggleClick);
		}

		public void Clear()
		{
			_toggleSelect.onValueChanged.RemoveListener(OnToggleClick);

			_spriteProvider = null;
			_imageUserPicture.sprite = null;

			_currentUser = null;
		}

		public void SetToggle(bool isOn)
		{
			// Setting isOn to a new value fires onValueChanged, so this also raises
			// ToggleChangeClicked while the item is subscribed.
			_toggleSelect.isOn = isOn;
		}

		public void UpdateUserPicture()
		{
			SetUserPicture(_currentUser.Sprite);
		}

		// Private members.
		private void SetUserFullName(string name, string surname)
		{
			// With an empty surname, the text ends in a space.
			_textName.text = name + " " + surname;
		}

		private void SetUserPicture(Sprite picture)
		{
			if (picture == null)
			{
				_imageUserPicture.sprite = _spriteProvider.ProfileEmpty;
				return;
			}

			_imageUserPicture.sprite = picture;
		}

		private void OnToggleChangeClicked(bool isOn)
		{
			if (ToggleChangeClicked != null)
			{
				ToggleChangeClicked(_currentUser, isOn);
			}
		}

		private void OnToggleClick(bool isOn)
		{
			OnToggleChangeClicked(isOn);
		}
	}
}
