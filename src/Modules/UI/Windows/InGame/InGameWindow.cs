/*
 * Runs the in-game HUD. It relays button presses and the Escape key to subscribers, and pushes
 * game state such as moves, scores, goals, hints and powerup availability into its panels. Most
 * panel kinds are held as arrays with one entry per screen orientation, and each setter updates
 * every entry so the hidden layout stays current. UpdateOrientation then only switches which
 * canvases are visible and moves the emotional text to the active field's anchor. Orientation
 * lookups take the first panel whose OrientationType matches.
 */
using System;
using System.Collections.Generic;
using Modules.App.Domain;
using Modules.App.Services.Display.Types;
using Modules.UI.Base;
using Modules.UI.Controls.Common.Panels.EmotionalText;
using Modules.UI.Controls.InGame.Panels;
using UnityEngine;
using m3core.v3.api;
using m3core.v3.cmp;
using m3core.v3.game.api;
using m3core.v3.type;

namespace Modules.UI.Windows.InGame
{
	public class InGameWindow : UIWindowView
	{
		#region events

		public event Action SettingsClicked;
		public event Action PowerupNetClicked;
		public event Action PowerupCaseClicked;
		public event Action PowerupDreamTrumpetClicked;
		public event Action PowerupFrobscottleClicked;
		public event Action PowerupSnozzcumberClicked;
		public event Action RestartClicked;
		public event Action ExitClicked;
		public event Action TutorialSkipClicked;

		#endregion

		#region fields

		[SerializeField] private Camera _cameraHUD;

		/// <summary>
		/// Canvases tagged with an orientation. SetCanvasesPanelsVisible shows those matching the
		/// current orientation and hides the rest.
		/// </summary>
		[SerializeField] private UICanvasView[] _panelsCanvases;
		/// <summary>
		/// One field panel per orientation, selected by OrientationType in GetPanelField.
		/// </summary>
		[SerializeField] private PanelField[] _panelsField;
		[SerializeField] private PanelMoves[] _panelsMoves;
		[SerializeField] private PanelPowerups[] _panelsPowerups;
		[SerializeField] private PanelGoals[] _panelsGoals;
		[SerializeField] private PanelHint[] _panelsHint;
		/// <summary>
		/// These panels are held once rather than per orientation. The emotional text panel is
		/// moved to the active field's anchor on each orientation change.
		/// </summary>
		[SerializeField] private PanelEmotionalText _panelEmotionalText;
		[SerializeField] private PanelScores _panelScores;
		[SerializeField] private PanelCoins _panelCoins;
		[SerializeField] private PanelSettings _panelSettings;

		/// <summary>
		/// Plain delegate field invoked from Update when Escape is pressed. Assigning it replaces
		/// any previous handler.
		/// </summary>
		public Action OnBackButtonClick;

		[SerializeField] private GameObject _panelTutorialSkip;

		#endregion

		#region properties

		public PanelCoins PanelCoins { get { return _panelCoins; } }
		public PanelSettings PanelSettings { get { return _panelSettings; } }

		#endregion

		#region nonpublic methods

		/// <summary>
		/// Each raiser checks for null because an event with no subscribers holds no delegate, and
		/// invoking it would throw.
		/// </summary>
		private void OnSettingsClicked()
		{
			if (SettingsClicked != null) SettingsClicked();
		}

		private void OnPowerupNetClicked()
		{
			if (PowerupNetClicked != null) PowerupNetClicked();
		}

		private void OnPowerupCaseClicked()
		{
			if (PowerupCaseClicked != null) PowerupCaseClicked();
		}

		private void OnPowerupDreamTrumpetClicked()
		{
			if (PowerupDreamTrumpetClicked != null) PowerupDreamTrumpetClicked();
		}

		private void OnPowerupFrobscottleClicked()
		{
			if (PowerupFrobscottleClicked != null) PowerupFrobscottleClicked();
		}

		private void OnPowerupSnozzcumberClicked()
		{
			if (PowerupSnozzcumberClicked != null) PowerupSnozzcumberClicked();
		}

		private void OnRestartClicked()
		{
			if (RestartClicked != null) RestartClicked();
		}

		private void OnExitClicked()
		{
			if (ExitClicked != null) ExitClicked();
		}

		private void OnTutorialSkipClicked()
		{
			if (TutorialSkipClicked != null) TutorialSkipClicked();
		}

		#endregion

		#region public methods

		public void OnButtonSettingsClick()
		{
			OnSettingsClicked();
		}

		public void OnButtonPowerupNetClick()
		{
			OnPowerupNetClicked();
		}

		public void OnButtonPowerupCaseClick()
		{
			OnPowerupCaseClicked();
		}

		public void OnButtonPowerupDreamTrumpetClick()
		{
			OnPowerupDreamTrumpetClicked();
		}

		public void OnButtonPowerupFrobscottleClick()
		{
			OnPowerupFrobscottleClicked();
		}

		public void OnButtonPowerupSnozzcumberClick()
		{
			OnPowerupSnozzcumberClicked();
		}

		public void OnButtonRestartGameClick()
		{
			OnRestartClicked();
		}

		public void OnButtonExitGameClick()
		{
			OnExitClicked();
		}

		public void OnButtonTutorialSkipClick()
		{
			OnTutorialSkipClicked();
		}

		/// <summary>
		/// Needs a field panel whose OrientationType equals type, because its AnchorGizmo positions
		/// the emotional text.
		/// </summary>
		public void UpdateOrientation(ScreenOrientationType type)
		{
			SetCanvasesPanelsVisible(type);
			var panelField = GetPanelField(type);
			_panelEmotionalText.SetPosition(panelField.AnchorGizmo);
		}

		public Camera GetCameraHUD()
		{
			return _cameraHUD;
		}

		/// <summary>
		/// Linear scan that returns the first matching panel, or null when none matches.
		/// </summary>
		public PanelField GetPanelField(ScreenOrientationType type)
		{
			PanelField panelField = null;

			foreach (var panel in _panelsField)
			{
				if(panel.OrientationType != type)
					continue;

				panelField = panel;
				break;
			}

			return panelField;
		}

		public void SetCanvasesPanelsVisible(ScreenOrientationType type)
		{
			foreach (var panel in _panelsCanvases)
			{
				// Only the canvases whose orientation equals type end up visible. Switching
				// orientation therefore both shows the new layout and hides the old one.
				panel.SetVisible(panel.OrientationType == type);
			}
		}

		public void SetMovesPanelsTitle(string title)
		{
			foreach (var panel in _panelsMoves)
			{
				panel.SetMovesTitle(title);
			}
		}

		/// <summary>
		/// The same five flags go to every powerups panel, so both orientation layouts offer the
		/// same powerups.
		/// </summary>
		public void SetupPowerupsPanels(bool isNetVisible, bool isCaseVisible, bool isTrumpetVisible, bool isFrobscottleVisible, bool isSnozzcumberVisible)
		{
			foreach (var panel in _panelsPowerups)
			{
				panel.Setup(isNetVisible, isCaseVisible, isTrumpetVisible, isFrobscottleVisible, isSnozzcumberVisible);
			}
		}

		public void SetPowerupsPanelsActivation(TypePower typePower, bool isActivated)
		{
			foreach (var panel in _panelsPowerups)
			{
				panel.SetPowerupsHintActivation(typePower, isActivated);
			}
		}

		public void SetPowerupsHintPanelsVisible(bool isVisible)
		{
			foreach (var panel in _panelsHint)
			{
				panel.SetVisible(isVisible);
			}
		}

		public void SetPowerupsHintDeactivation()
		{
			foreach (var panel in _panelsPowerups)
			{
				panel.SetPowerupsHintDeactivation();
			}
		}

		public void SetCoinsPanelVisible(bool isVisible)
		{
			_panelCoins.SetVisible(isVisible);
		}

		public void SetEmotionalText(string text)
		{
			_panelEmotionalText.ShowText(text);
		}

		public void SetPanelSettingsContentVisible(bool isVisible)
		{
			_panelSettings.SetPanelContentVisible(isVisible);
		}

		/// <summary>
		/// The moves count is written to every moves panel, which keeps both orientation layouts in
		/// step.
		/// </summary>
		public void SetMovesCount(int movesCount)
		{
			foreach (var panel in _panelsMoves)
			{
				panel.SetMovesCount(movesCount);
			}
		}

		/// <summary>
		/// Passes straight to the single scores panel, which interprets the star arguments.
		/// </summary>
		public void SetScoresCount(int scores, bool isStarsChecked, List<int> starsCheckedIndexes, bool starsSuccess)
		{
			_panelScores.SetScoresCount(scores, isStarsChecked, starsCheckedIndexes, starsSuccess);
		}

		public void SetScoresPanelTitle(string title)
		{
			_panelScores.SetScoresTitle(title);
		}

		public void SetHintsPanelsText(string text)
		{
			foreach (var panel in _panelsHint)
			{
				panel.SetHintText(text);
			}
		}

		public void SetGoalsPanelsTitle(string title)
		{
			foreach (var panel in _panelsGoals)
			{
				panel.SetScoresTitle(title);
			}
		}

		/// <summary>
		/// Every goals panel receives the same target progress, and the true flag is fixed for all
		/// callers of this method.
		/// </summary>
		public void SetScoresProgress(TrSetting targetProgress)
		{
			foreach (var panel in _panelsGoals)
			{
				panel.SetScoresProgress(targetProgress, true);
			}
		}

		public void SetFloorsProgress(GSubstrate substrate, TrSetting targetProgress)
		{
			foreach (var panel in _panelsGoals)
			{
				panel.SetFloorsProgress(targetProgress);
			}
		}

		public void SetElementsProgress(GElement element, TrSetting targetProgress)
		{
			foreach (var panel in _panelsGoals)
			{
				panel.SetElementsProgress(targetProgress);
			}
		}

		/// <summary>
		/// Picks the first goals panel for the given orientation and asks it for the goal's
		/// position. A goals panel for that orientation is required.
		/// </summary>
		public Vector2 FindGoalPosition(TrSetting targetProgress, ScreenOrientationType type)
		{
			PanelGoals panel = null;

			foreach (var panelGoals in _panelsGoals)
			{
				if(panelGoals.OrientationType != type)
					continue;

				panel = panelGoals;
				break;
			}

			return panel.FindGoalPosition(targetProgress);
		}

		public void SetupPanelsGoals(ITarget target)
		{
			foreach (var panel in _panelsGoals)
			{
				panel.Setup(target);
			}
		}

		public void UpdatePanelsPowerups(Player currentPlayer)
		{
			foreach (var panel in _panelsPowerups)
			{
				panel.ResourcesUpdated(currentPlayer);
			}
		}

		public void SetupPanelScores(ITarget target)
		{
			_panelScores.Setup(target);
		}

		public void SetupCoinsPanel(Player player)
		{
			_panelCoins.Setup(player);
		}

		public void SetPanelTutorialSkipVisible(bool isVisible)
		{
			// Toggles the whole skip-tutorial GameObject, so its children and button follow its
			// active state.
			_panelTutorialSkip.SetActive(isVisible);
		}

		public void SetPowerupHandHint(TypePower typePower)
		{
			foreach (var panel in _panelsPowerups)
			{
				panel.SetPowerupHandHintVisible(typePower);
			}
		}

		#endregion

		/// <summary>
		/// Polled every frame. A single Escape key press, which Unity also reports for the Android
		/// back button, invokes OnBackButtonClick once. Nothing happens when the field is
		/// unassigned.
		/// </summary>
		private void Update()
		{
			if(Input.GetKeyDown(KeyCode.Escape))
				if (OnBackButtonClick != null)
					OnBackButtonClick();
		}
	}
}
