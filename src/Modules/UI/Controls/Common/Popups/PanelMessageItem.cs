/*
 * Displays one inbox message row: a description, a picture, accept and send buttons with their
 * texts, and a strip of friend avatars passed to a nested users panel. The owner sets and reads
 * the row's data through the Message property. OnSendRequest raises OnSendRequetsClicked with the
 * row itself, so the handler can read that Message.
 */
using System;
using System.Collections.Generic;
using Modules.App.Domain;
using Modules.App.Services.Facebook;
using Modules.App.Services.Resource;
using UnityEngine;
using UnityEngine.UI;

namespace Modules.UI.Controls.Common.Popups
{
	public class PanelMessageItem : MonoBehaviour
	{
		[SerializeField]
		private GameObject  _objectButtonAccept;
		[SerializeField]
		private GameObject  _objectButtonSend;

		[SerializeField]
		private Text        _textButtonAccept;
		[SerializeField]
		private Text        _textButtonSend;

		[SerializeField]
		private Text        _textDescription;

		[SerializeField]
		private RectTransform   _rectFriendsContent;

		[SerializeField]
		private Image           _imageMessageItem;

		[SerializeField]
		private PanelUsersItem  _panelUsersItem;

		public event Action<PanelMessageItem>    OnSendRequetsClicked;
		
		// Private members.
		private Message _message;

		// Public members.
		public Message Message
		{
			get
			{
				return _message;
			}
			set
			{
				_message = value;
			}
		}

		/// <summary>
		/// The two buttons are toggled independently, so both, either or neither may show.
		/// </summary>
		public void SetButtonsVisible(bool isAccept, bool isSend)
		{
			_objectButtonAccept.SetActive(isAccept);
			_objectButtonSend.SetActive(isSend);
		}

		public void SetDescription(string description)
		{
			_textDescription.text = description;
		}

		public void SetButtonAcceptText(string text)
		{
			_textButtonAccept.text = text;
		}

		public void SetButtonSendText(string text)
		{
			_textButtonSend.text = text;
		}

		public void SetMessagePicture(Sprite picture)
		{
			_imageMessageItem.sprite = picture;
		}

		public void SetFriends(SpriteProvider spriteProvider, List<FBFriend> friends)
		{
			// Hands the work off entirely; the nested panel hides unused avatar slots and fills in
			// missing pictures.
			_panelUsersItem.SetFriends(spriteProvider, friends);
		}

		public void OnSendRequest()
		{
			if (OnSendRequetsClicked != null)
			{
				OnSendRequetsClicked(this);
			}
		}
	}
}
