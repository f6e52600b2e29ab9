/*
 * Shows one row of a friends' score table: the rank number, name and score come from Setup, and
 * the picture is set separately. The public Friend field is assigned from outside and read only by
 * SetUserPicture. Clear resets it and the picture but leaves the texts.
 */
using Modules.App.Domain;
using Modules.App.Services.Facebook;
using Modules.App.Services.Resource;
using UnityEngine;
using UnityEngine.UI;

namespace Modules.UI.Controls.Common.Popups
{
	public class PanelFriendScoresItem : MonoBehaviour
	{
		[SerializeField]
		private Text    _textName;
		[SerializeField]
		private Text    _textNumber;
		[SerializeField]
		private Text    _textScores;
		[SerializeField]
		private Image   _imageUserPicture;
		
		public FBFriend Friend;

		public void Setup(FbFriendScore user, int userNumber)
		{
			SetUserName(user.Name);
			SetUserNumber(userNumber);
			SetUserScores(user.Score);
		}

		public void Clear()
		{
			Friend = null;
			_imageUserPicture.sprite = null;
		}

		// Private members.
		private void SetUserName(string name)
		{
			_textName.text = name;
		}

		private void SetUserNumber(int number)
		{
			_textNumber.text = number.ToString();
		}

		private void SetUserScores(int scores)
		{
			_textScores.text = scores.ToString();
		}

		public void SetUserPicture(SpriteProvider spriteProvider)
		{
			// Falls back to the empty profile sprite when no friend is attached or the friend's
			// sprite is not loaded.
			if (Friend == null || Friend.Sprite == null)
			{
				_imageUserPicture.sprite = spriteProvider.ProfileEmpty;
				return;
			}

			_imageUserPicture.sprite = Friend.Sprite;
		}
	}
}
