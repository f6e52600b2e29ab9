/*
 * Mediator for the quit-game popup. On activation it takes the popup from the UI manager and
 * subscribes to its show, hide and two button events. On deactivation it unsubscribes the same
 * four handlers and drops the reference. Showing plays the open sound and fills all four texts
 * from localization. The play button only hides the popup again, and the quit button ends the
 * application through Unity.
 */
using Modules.Mediators.Base;
using Modules.App.Models.Types.Const;
using UnityEngine;
using Modules.UI.Popups.QuitLevel;


namespace Modules.Mediators.Popups.QuitLevel
{
    public class QuitGamePopupMediator : PopupViewMediator
    {
        private PopupQuitGame _popupQuitGame;

        public QuitGamePopupMediator()
        {
        }

        protected override void Activation()
        {
            // Activation must run before any handler fires, since every handler reads this field;
            // Deactivation sets it back to null.
            _popupQuitGame = _uiManager.PopupQuitGame;
            _popupQuitGame.Showing      += QuitLevelPopup_Showing;
            _popupQuitGame.Hiding       += QuitLevelPopup_Hiding;
            _popupQuitGame.PlayClicked  += QuitLevelPopup_PlayClicked;
            _popupQuitGame.QuitClicked  += QuitLevelPopup_QuitClicked;
        }

        protected override void Deactivation()
        {
            _popupQuitGame.Showing      -= QuitLevelPopup_Showing;
            _popupQuitGame.Hiding       -= QuitLevelPopup_Hiding;
            _popupQuitGame.PlayClicked  -= QuitLevelPopup_PlayClicked;
            _popupQuitGame.QuitClicked  -= QuitLevelPopup_QuitClicked;
            // The field is cleared only after the unsubscriptions above, which still need the
            // reference.
            _popupQuitGame = null;
        }

        private void QuitLevelPopup_Showing()
        {
            _soundManager.PlaySfx(AppSounds.WindowOpen);
            _popupQuitGame.SetTitleText(_localizationManager.GetLocalizateText(AppLocalisation.QuitGamePopupTitle));
            _popupQuitGame.SetDescriptionText(_localizationManager.GetLocalizateText(AppLocalisation.QuitGamePopupDescription));
            _popupQuitGame.SetButtonPlayText(_localizationManager.GetLocalizateText(AppLocalisation.QuitGamePopupPlay));
            _popupQuitGame.SetButtonQuitText(_localizationManager.GetLocalizateText(AppLocalisation.QuitGamePopupQuit));
        }

        private void QuitLevelPopup_Hiding()
        {
            _soundManager.PlaySfx(AppSounds.WindowClose);
        }

        private void QuitLevelPopup_PlayClicked()
        {
            _soundManager.PlaySfx(AppSounds.ClickButton);
            _uiManager.Hide(_popupQuitGame);
        }

        private void QuitLevelPopup_QuitClicked()
        {
            _soundManager.PlaySfx(AppSounds.ClickButton);
            Debug.Log("PopupQuitGame::OnButtonQuitClick");
            // Application.Quit has no effect in the Unity editor, so this path only closes a built
            // player.
            Application.Quit();
        }
    }
}
