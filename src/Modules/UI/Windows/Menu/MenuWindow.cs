using System;
using Modules.App.Services.Display.Types;
using Modules.UI.Base;
using Modules.UI.Controls.Menu.Panels;
using UnityEngine;

namespace Modules.UI.Windows.Menu
{
	/// <summary>
	/// Main menu: play, Facebook connect and play-services buttons. Its panels exist once per
	/// screen orientation; setters update every copy.
	/// </summary>
	public class MenuWindow : UIWindowView
	{
		#region events

		public event Action LoginClicked;
		public event Action PlayClicked;
		public event Action PlayServiceClicked;

		#endregion

		#region fields

		[SerializeField] private UICanvasView[] _panelsCanvases;
		[SerializeField] private PanelButtons[] _panelsButtons;
		[SerializeField] private PanelBackground[] _panelsBackground;
		[SerializeField] private PanelProgressBar[] _panelsProgressBar;

		#endregion

		#region public methods

		public void OnButtonPlayClick()
		{
			if (PlayClicked != null) PlayClicked();
		}

		public void OnButtonLoginClick()
		{
			if (LoginClicked != null) LoginClicked();
		}

		public void OnButtonPlayServiceClick()
		{
			if (PlayServiceClicked != null) PlayServiceClicked();
		}

		public void SetButtonPlayText(string text)
		{
			foreach (var panel in _panelsButtons)
			{
				panel.SetButtonPlayText(text);
			}
		}

		public void SetConnectButtonText(string text)
		{
			foreach (var panel in _panelsButtons)
			{
				panel.SetButtonConnectText(text);
			}
		}

		/// <summary>
		/// The progress bar is shown only while something loads; the menu starts with it hidden.
		/// </summary>
		public void SetProgressBarVisible(bool isVisible)
		{
			foreach (var panel in _panelsProgressBar)
			{
				panel.SetVisible(isVisible);
			}
		}

		/// <summary>
		/// Shows only the canvases for the given orientation and hides all the others.
		/// </summary>
		public void UpdateOrientation(ScreenOrientationType type)
		{
			foreach (var panel in _panelsCanvases)
			{
				panel.SetVisible(panel.OrientationType == type);
			}
		}

		#endregion
	}
}
