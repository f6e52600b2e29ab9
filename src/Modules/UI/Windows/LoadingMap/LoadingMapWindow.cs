/*
 * Loading screen for the map that shows either a static image or a character, chosen by
 * SetLoadingType, plus a loading text.
 */
using Modules.UI.Base;
using UnityEngine;
using UnityEngine.UI;

namespace Modules.UI.Windows.LoadingMap
{
	public class LoadingMapWindow : UIWindowView 
	{
		#region fields

		[SerializeField] private RectTransform _loadingCharacter;
		[SerializeField] private RectTransform _loadingImage;
		[SerializeField] private Text _loadingText;

		#endregion

		#region public methods

		public void SetLoadingType(bool staticType)
 		{
 			// The two objects are toggled as opposites, so exactly one is active after each call.
 			_loadingImage.gameObject.SetActive(staticType);
 			_loadingCharacter.gameObject.SetActive(!staticType);
		}

		public void SetLoadingText(string text)
		{
			_loadingText.text = text;
		}

		#endregion
	}
}
