/*
 * On activation it subscribes to the in-game window and ties the window's showing and hiding to a
 * subscription on the current player's resource changes. The player is read again on each showing.
 * The handler is removed on hiding and on deactivation, so at most one player is followed at a
 * time.
 */
using Modules.App.Domain;
using Modules.App.Models.Types.Const;
using Modules.Mediators.Base;
using Modules.UI.Windows.InGame;

namespace Modules.Mediators.Windows.InGame
{
    /// <summary>
    /// Fills the HUD titles when the in-game window shows and keeps the power-up balances on
    /// its buttons in step with the player. The back key leaves the level like the exit button.
    /// </summary>
    public class InGameWindowMediator : WindowViewMediator
    {
        private InGameWindow _inGameWindow;
        private Player _currentPlayer;

        protected override void Activation()
        {
            _inGameWindow = _uiManager.InGameWindow;
            _inGameWindow.Showing += InGameWindow_Showing;
            _inGameWindow.Hiding += InGameWindow_Hiding;
            _inGameWindow.OnBackButtonClick = _inGameWindow.OnButtonExitGameClick;
        }

        protected override void Deactivation()
        {
            // Leaves the player first, in case the window is still shown when the mediator is
            // deactivated.
            InGameWindow_Hiding();
            _inGameWindow.Showing -= InGameWindow_Showing;
            _inGameWindow.Hiding -= InGameWindow_Hiding;
            _inGameWindow.OnBackButtonClick = null;
            _inGameWindow = null;
        }

        private void InGameWindow_Showing()
        {
            _inGameWindow.SetMovesPanelsTitle(_localizationManager.GetLocalizateText(AppLocalisation.InGameWindowMoves));
            _inGameWindow.SetScoresPanelTitle(_localizationManager.GetLocalizateText(AppLocalisation.InGameWindowScores));
            _inGameWindow.SetGoalsPanelsTitle(_localizationManager.GetLocalizateText(AppLocalisation.InGameWindowGoals));

            // Drops any earlier player subscription before adding a new one, so showing twice
            // without hiding does not add the handler twice.
            InGameWindow_Hiding();
            _currentPlayer = _playerModel.CurrentPlayer;
            _currentPlayer.ResourcesUpdated += CurrentPlayer_ResourcesUpdated;
            // Fills the power-up balances at once instead of waiting for the next resource change.
            CurrentPlayer_ResourcesUpdated();
        }

        private void InGameWindow_Hiding()
        {
            if (_currentPlayer != null)
            {
                _currentPlayer.ResourcesUpdated -= CurrentPlayer_ResourcesUpdated;
                _currentPlayer = null;
            }
        }

        private void CurrentPlayer_ResourcesUpdated()
        {
            _inGameWindow.UpdatePanelsPowerups(_currentPlayer);
        }
    }
}
