using Modules.App.Models.Types.Const;
using Modules.Mediators.Base;
using Modules.UI.Windows.Menu;
using UnityEngine;

namespace Modules.Mediators.Windows.Menu
{
    /// <summary>
    /// Fills the menu texts each time the menu shows; the Facebook button reads "connect" or
    /// "log out" by the player's state. While the menu is up, Escape offers to quit the game.
    /// </summary>
    public class MenuWindowMediator : WindowViewMediator
    {
        private MenuWindow _menuWindow;

        protected override void Activation()
        {
            _menuWindow = _uiManager.MenuWindow;
            _menuWindow.Showing += MenuWindow_Showing;
        }

        protected override void Deactivation()
        {
            _menuWindow.Showing -= MenuWindow_Showing;
            _menuWindow = null;
        }

        private void MenuWindow_Showing()
        {
            _menuWindow.SetButtonPlayText(_localizationManager.GetLocalizateText(AppLocalisation.MenuWindowPlay));
            _menuWindow.SetConnectButtonText(_localizationManager.GetLocalizateText(_playerModel.CurrentPlayer.IsLoggedFb
                ? AppLocalisation.MenuWindowLogout
                : AppLocalisation.MenuWindowConnect));
            _menuWindow.SetProgressBarVisible(false);
        }

        /// <summary>
        /// This component sits on the window, so it only runs while the menu is shown.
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
