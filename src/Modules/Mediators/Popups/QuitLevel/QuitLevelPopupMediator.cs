/*
 * Mediator for the quit-level popup, using the same pattern as the quit-game mediator: subscribe
 * on activation, unsubscribe on deactivation. Its texts come from its own localization keys. Play
 * only hides the popup. Quit plays the cross-button sound and reports a quit status to analytics;
 * within this class it neither hides the popup nor changes state.
 */
using Modules.Mediators.Base;
using UnityEngine;
using UnityEngine.UI;
using Modules.App.Domain;
using Modules.App.Models.Types.Const;
using Modules.UI.Popups.QuitLevel;

namespace Modules.Mediators.Popups.QuitLevel
{
    public class QuitLevelPopupMediator : PopupViewMediator
    {
        private PopupQuitLevel _popupQuitLevel;

        public QuitLevelPopupMediator()
        {
        }

        protected override void Activation()
        {
            // The popup instance belongs to the UI manager; this mediator only borrows it between
            // Activation and Deactivation.
            _popupQuitLevel = _uiManager.PopupQuitLevel;
            _popupQuitLevel.Showing                       += QuitLevelPopup_Showing;
            _popupQuitLevel.Hiding                        += QuitLevelPopup_Hiding;
            _popupQuitLevel.PlayClicked                   += QuitLevelPopup_PlayClicked;
            _popupQuitLevel.QuitClicked                   += QuitLevelPopup_QuitClicked;
        }

        protected override void Deactivation()
        {
            _popupQuitLevel.Showing                       -= QuitLevelPopup_Showing;
            _popupQuitLevel.Hiding                        -= QuitLevelPopup_Hiding;
            _popupQuitLevel.PlayClicked                   -= QuitLevelPopup_PlayClicked;
            _popupQuitLevel.QuitClicked                   -= QuitLevelPopup_QuitClicked;
            // The field is nulled last because the four -= lines above still dereference it.
            _popupQuitLevel                                = null;
        }

        private void QuitLevelPopup_Showing()
        {
            _soundManager.PlaySfx(AppSounds.WindowOpen);
            _popupQuitLevel.SetTitle(_localizationManager.GetLocalizateText(AppLocalisation.QuitLevelPopupTitle));
            _popupQuitLevel.SetDescription(_localizationManager.GetLocalizateText(AppLocalisation.QuitLevelPopupDescription));
            _popupQuitLevel.SetButtonPlayText(_localizationManager.GetLocalizateText(AppLocalisation.QuitLevelPopupPlay));
            _popupQuitLevel.SetButtonQuitText(_localizationManager.GetLocalizateText(AppLocalisation.QuitLevelPopupQuit));
        }

        private void QuitLevelPopup_Hiding()
        {
            _soundManager.PlaySfx(AppSounds.WindowClose);
        }

        private void QuitLevelPopup_PlayClicked()
        {
            _soundManager.PlaySfx(AppSounds.ClickButton);
            _uiManager.Hide(_popupQuitLevel);
        }

        private void QuitLevelPopup_QuitClicked()
        {
            _soundManager.PlaySfx(AppSounds.CrossButtonClickSfx);
            // Only the analytics status is recorded here; this handler does not hide the popup or
            // change state.
            _rgAnalyticsService.SetLevelStatus(RgAnalyticsEvents.Quit);
        }
        
    }
}
