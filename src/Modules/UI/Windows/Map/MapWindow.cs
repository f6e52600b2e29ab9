/*
 * Map overlay view that only reports clicks and pushes data to its child panels; it applies no
 * game logic itself. Each OnButton...Click method raises its event when a listener is subscribed.
 * The canvas, resources and mail panels are arrays with one entry per screen orientation.
 * UpdateOrientation shows only the canvases that match, while the setup, clear and mail methods
 * update every entry, so the hidden copy is already current when the orientation flips.
 * PlayCoinsFly picks one resources panel by orientation as the target of the shared coin
 * animation.
 */
using System;
using Modules.App.Domain;
using Modules.App.Services.Display.Types;
using Modules.UI.Base;
using Modules.UI.Controls.Map.Nodes;
using Modules.UI.Controls.Map.Panels;
using UnityEngine;

namespace Modules.UI.Windows.Map
{
	/// <summary>
	/// Map HUD over the location scene: level and portal nodes, resources (lives, coins), mail,
	/// chapter buttons, Facebook and cheats. The resource and mail panels exist once per screen
	/// orientation; setters update every copy.
	/// </summary>
	public class MapWindow : UIWindowView
	{
		#region events

		public event Action TestLevelsClicked;
		public event Action OrphanageClicked;
		public event Action LondonClicked;
		public event Action GiantWorldClicked;
		public event Action LORVOZAHomeClicked;
		public event Action CopenhagenClicked;
		public event Action LORVOZACavernClicked;
		public event Action GiantLoreClicked;
		public event Action ResourceLivesClicked;
		public event Action ResourceCoinsClicked;
		public event Action MailClicked;
		public event Action DreamWorldClicked;
		public event Action FacebookClicked;
		public event Action PlayServiceClicked;
		public event Action CheatsClicked;

		#endregion

		#region fields

		/// <summary>
		/// This is the world-space canvas whose camera SetWorldCamera assigns.
		/// </summary>
		[SerializeField] private Canvas _worldCanvas;
		[SerializeField] private MapLevelNodesPath _mapLevelNodesPath;
		[SerializeField] private MapPortalNodes _mapPortalNodes;

		/// <summary>
		/// Each canvas carries its own OrientationType, which UpdateOrientation compares against.
		/// </summary>
		[SerializeField] private UICanvasView[] _panelsCanvases;
		[SerializeField] private PanelResources[] _panelsResources;
		[SerializeField] private PanelMail[] _panelsMail;

		/// <summary>
		/// One animation is shared by all orientations. PlayCoinsFly points it at the coin counter
		/// of the chosen panel.
		/// </summary>
		[SerializeField] private CoinsFly _coinsFly;
		[SerializeField] private GameObject _buttonCheats;

		#endregion

		#region properties

		public MapLevelNodesPath MapLevelNodesPath { get { return _mapLevelNodesPath; } }
		public MapPortalNodes MapPortalNodesPath { get { return _mapPortalNodes; } }

		#endregion

		#region public methods

		/// <summary>
		/// Each hook raises its event only when something has subscribed, so a press with no
		/// listener does nothing.
		/// </summary>
		public void OnButtonTestLevelsClick() { if (TestLevelsClicked != null) TestLevelsClicked(); }

		public void OnButtonOrphanageClick() { if (OrphanageClicked != null) OrphanageClicked(); }

		public void OnButtonLondonClick() { if (LondonClicked != null) LondonClicked(); }

		public void OnButtonGiantWorldClick() { if (GiantWorldClicked != null) GiantWorldClicked(); }

		public void OnButtonLORVOZAHomeClick() { if (LORVOZAHomeClicked != null) LORVOZAHomeClicked(); }

		public void OnButtonCopenhagenClick() { if (CopenhagenClicked != null) CopenhagenClicked(); }

		public void OnButtonLORVOZACavernClick() { if (LORVOZACavernClicked != null) LORVOZACavernClicked(); }

		public void OnButtonGiantLoreClick() { if (GiantLoreClicked != null) GiantLoreClicked(); }

		public void OnButtonResourceLivesClick() { if (ResourceLivesClicked != null) ResourceLivesClicked(); }

		public void OnButtonResourceCoinsClick() { if (ResourceCoinsClicked != null) ResourceCoinsClicked(); }

		public void OnButtonMailClick() { if (MailClicked != null) MailClicked(); }

		public void OnButtonDreamWorldClick() { if (DreamWorldClicked != null) DreamWorldClicked(); }

		public void OnButtonFacebookClicked() { if (FacebookClicked != null) FacebookClicked(); }

		public void OnButtonPlayServiceClick() { if (PlayServiceClicked != null) PlayServiceClicked(); }

		public void OnButtonCheatsClick() { if (CheatsClicked != null) CheatsClicked(); }

		/// <summary>
		/// Binds the resource panels to the player; ClearPanelsResources unbinds them.
		/// </summary>
		public void SetupPanelsResources(Player player, string fullLivesText)
		{
			// Every copy is bound, including the one for the hidden orientation, so switching
			// orientation never shows old values.
			foreach (var panel in _panelsResources)
			{
				panel.SetFullLivesText(fullLivesText);
				panel.Setup(player);
			}
		}

		public void ClearPanelsResources()
		{
			foreach (var panel in _panelsResources)
			{
				panel.Clear();
			}
		}

		public void SetupPanelsMail(int count)
		{
			foreach (var panel in _panelsMail)
			{
				// Every mail panel gets the same count. For example, a count of 3 sets 3 on both
				// the portrait and the landscape copy.
				panel.Setup(count);
			}
		}

		public void SetCheatsButtonVisible(bool isVisible)
		{
			// Only the button's active state changes. CheatsClicked and its listeners are left as
			// they are.
			_buttonCheats.SetActive(isVisible);
		}

		/// <summary>
		/// Coins fly to the coin counter of the panel shown in the given orientation.
		/// </summary>
		public void PlayCoinsFly(ScreenOrientationType type)
		{
			foreach (var panel in _panelsResources)
			{
				// Panels whose orientation differs are skipped. If no panel matches, no coins fly.
				if (panel.OrientationType != type)
					continue;

				_coinsFly.Play(panel.GetCoinsPos());
				// Only the first match plays. With panels [Portrait, Landscape] and type
				// Landscape, index 0 is skipped, the coins fly to index 1's coin position, and the
				// loop stops.
				break;
			}
		}

		/// <summary>
		/// The level nodes live on a world-space canvas drawn by the location's camera.
		/// </summary>
		public void SetWorldCamera(Camera worldCamera)
		{
			_worldCanvas.worldCamera = worldCamera;
		}

		public void UpdateOrientation(ScreenOrientationType type)
		{
			foreach (var panel in _panelsCanvases)
			{
				// A canvas is visible exactly when its orientation equals the given type. For
				// Portrait, the portrait canvas shows and the landscape one hides, and if no
				// canvas matches, all of them hide.
				panel.SetVisible(panel.OrientationType == type);
			}
		}

		#endregion
	}
}
