/*
 * Mediator for the rate-us popup. It wires the popup's show, hide, rate and close events on
 * activation and removes them on deactivation. Rating marks the current player as rated, saves the
 * player and opens an external page. Closing instead resets the player's rating timer, saves, and
 * hides the popup.
 */
using Modules.Mediators.Base;
using Modules.App.Models.Types.Const;
using UnityEngine;
using Modules.App.Domain;
using Modules.UI.Popups.RateUs;


namespace Modules.Mediators.Popups.RateUs
{
    public class RateUsPopupMediator : PopupViewMediator
    {
        private PopupRateUs _popupRateUs;

        public RateUsPopupMediator()
        {
        }

        protected override void Activation()
        {
            _popupRateUs = _uiManager.RateUsPopup;
            _popupRateUs.Showing       += RateUsPopup_Showing;
            _popupRateUs.Hiding        += RateUsPopup_Hiding;
            _popupRateUs.RateClicked   += RateUsPopup_RateClicked;
            _popupRateUs.CloseClicked  += RateUsPopup_CloseClicked;
        }

        protected override void Deactivation()
        {
            _popupRateUs.Showing      -= RateUsPopup_Showing;
            _popupRateUs.Hiding       -= RateUsPopup_Hiding;
            _popupRateUs.RateClicked  -= RateUsPopup_RateClicked;
            _popupRateUs.CloseClicked -= RateUsPopup_CloseClicked;
            _popupRateUs               = null;
        }

        private void RateUsPopup_Showing()
        {
            _soundManager.PlaySfx(AppSounds.WindowOpen);
            _popupRateUs.SetTitle(_localizationManager.GetLocalizateText(AppLocalisation.RateUsPopupTitle));
            _popupRateUs.SetDescription(_localizationManager.GetLocalizateText(AppLocalisation.RateUsPopupDescription));
            _popupRateUs.SetButtonRateText(_localizationManager.GetLocalizateText(AppLocalisation.RateUsPopupRate));
        }

        private void RateUsPopup_Hiding()
        {
            _soundManager.PlaySfx(AppSounds.WindowClose);
        }

        private void RateUsPopup_RateClicked()
        {
            _soundManager.PlaySfx(AppSounds.ClickButton);

            // The player object is changed in place and then persisted by UpdatePlayer with two
            // null arguments. The flag is set before the save so the saved record carries IsRated.
            Player player = _playerModel.CurrentPlayer;
            player.IsRated = true;
            _dataService.UpdatePlayer(null, null);

            // The popup stays open after the page is opened; this handler does not hide it.
            Application.OpenURL("http://games.example/lorvoza/rateus_android.php");
        }

        private void RateUsPopup_CloseClicked()
        {
            _soundManager.PlaySfx(AppSounds.CrossButtonClickSfx);

            Player player = _playerModel.CurrentPlayer;
            // Closing does not mark the player as rated; it only restarts the rating timer, then
            // saves before hiding.
            player.UpdateTimerToRating();
            _dataService.UpdatePlayer(null, null);

            _uiManager.Hide(_popupRateUs);
        }
    }
}
