/*
 * Loading screen shown before a game, with a tip text, a loading text and a tip image filled
 * through setters.
 */
using Modules.UI.Base;
using UnityEngine;
using UnityEngine.UI;

namespace Modules.UI.Windows.LoadingInGame
{
	public class LoadingInGameWindow : UIWindowView 
	{
		#region fields

		[SerializeField] private Text _tipDescriptionText;
		[SerializeField] private Text _loadingText;
		[SerializeField] private Image _tipImage;

		#endregion

		#region public methods

		public void SetTipDescriptionText(string text)
		{
			_tipDescriptionText.text = text;
		}

		public void SetLoadingText(string text)
		{
			_loadingText.text = text;
		}

		public void SetTipImage(Sprite sprite)
		{
			_tipImage.sprite = sprite;
			// Resizes the image to the sprite's pixel size, so tips of different sizes are not
			// stretched to the previous rect.
			_tipImage.SetNativeSize();
		}
		#endregion
	}
}
