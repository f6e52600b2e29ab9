using Modules.App.Models.Types.Const;
using Modules.Mediators.Base;
using Modules.UI.Windows.Map;
using UnityEngine;

namespace Modules.Mediators.Windows.Map
{
    /// <summary>
    /// Binds the map's resource panels to the player each time the map shows (MapState unbinds
    /// them when it leaves) and shows the cheats button only when the app settings allow cheats.
    /// While the map is up, Escape offers to quit the game.
    /// </summary>
    public class MapWindowMediator : WindowViewMediator
    {
        private MapWindow _mapWindow;

        protected override void Activation()
        {
            _mapWindow = _uiManager.MapWindow;
            _mapWindow.Showing += MapWindow_Showing;
        }

        protected override void Deactivation()
        {
            _mapWindow.Showing -= MapWindow_Showing;
            _mapWindow = null;
        }

        private void MapWindow_Showing()
        {
            _mapWindow.SetupPanelsResources(_playerModel.CurrentPlayer, _localizationManager.GetLocalizateText(AppLocalisation.LivesPanelFull));
            _mapWindow.SetCheatsButtonVisible(_appModel.IsCheatsEnabled);
        }

        /// <summary>
        /// This component sits on the window, so it only runs while the map is shown.
        /// </summary>
        private void Update()
        {
            if (_uiManager != null && Input.GetKeyDown(KeyCode.Escape) && _uiManager.CanShowClosePopup())
            {
                _uiManager.Show(_uiManager.PopupQuitGame);
            }
        }
    }
}
