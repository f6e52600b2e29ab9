using Modules.UI.Base;
using Modules.UI.Controls.Preloader;
using UnityEngine;

namespace Modules.UI.Windows.Preloader
{
	/// <summary>
	/// Startup window holding the two company logos that the preloader state shows in turn.
	/// </summary>
	public class PreloaderWindow : UIWindowView
	{
		[SerializeField] private PanelLogo _ixleviaLogo;
		[SerializeField] private PanelLogo _welvinorLogo;

		public PanelLogo IxleviaLogo { get { return _ixleviaLogo; } }
		public PanelLogo WelvinorLogo { get { return _welvinorLogo; } }
	}
}
