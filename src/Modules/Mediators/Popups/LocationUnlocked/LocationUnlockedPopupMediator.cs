/*
 * Connects the location unlocked popup to sound and localized text. Activation subscribes the
 * popup's Showing, Hiding and ContinueClicked events, and Deactivation removes them and clears the
 * reference. A showing plays the open and unlock sounds and sets four localized texts. Continue
 * plays the click sound and asks the UI manager to hide the popup, and hiding plays the close
 * sound.
 */
using Modules.App.Models.Types.Const;
using Modules.Mediators.Base;
using Modules.UI;
using Modules.UI.Popups.LocationUnlocked;

namespace Modules.Mediators.Popups.LocationUnlocked
{
   public class LocationUnlockedPopupMediator : PopupViewMediator
   {
      private PopupLocationUnlocked _popupLocationUnlocked;

      #region Overrides of PopupViewMediator

      protected override void Activation()
      {
         _popupLocationUnlocked = _uiManager.LocationUnlockedPopup;
         _popupLocationUnlocked.Showing += LocationUnlockedPopup_Showing;
         _popupLocationUnlocked.Hiding += LocationUnlockedPopup_Hiding;
         _popupLocationUnlocked.ContinueClicked += LocationUnlockedPopup_ContinueClicked;
      }

      protected override void Deactivation()
      {
         _popupLocationUnlocked.Showing -= LocationUnlockedPopup_Showing;
         _popupLocationUnlocked.Hiding -= LocationUnlockedPopup_Hiding;
         _popupLocationUnlocked.ContinueClicked -= LocationUnlockedPopup_ContinueClicked;
         // Cleared after unsubscribing, so the popup is read from the UI manager again on the next
         // Activation.
         _popupLocationUnlocked = null;
      }

      #endregion

      #region Private methods

      private void LocationUnlockedPopup_Showing()
      {
         _soundManager.PlaySfx(AppSounds.WindowOpen);
         // Both sound effects are started on the same showing, the window open sound first.
         _soundManager.PlaySfx(AppSounds.LocationUnlock);

         _popupLocationUnlocked.SetPopupTitle(_localizationManager.GetLocalizateText(AppLocalisation.LocationUnlockedPopupNewLocation));
         _popupLocationUnlocked.SetContentTitle(_localizationManager.GetLocalizateText(AppLocalisation.LocationUnlockedPopupCongratulations));
         _popupLocationUnlocked.SetDescription(_localizationManager.GetLocalizateText(AppLocalisation.LocationUnlockedPopupAllPhizzwizards));
         _popupLocationUnlocked.SetButtonContinueText(_localizationManager.GetLocalizateText(AppLocalisation.LocationUnlockedPopupContinue));
      }

      private void LocationUnlockedPopup_Hiding()
      {
         _soundManager.PlaySfx(AppSounds.WindowClose);
      }

      private void LocationUnlockedPopup_ContinueClicked()
      {
         _soundManager.PlaySfx(AppSounds.ClickButton);
         // Hides the popup through the UI manager without changing any model state.
         _uiManager.Hide(_popupLocationUnlocked);
      }

      #endregion
   }
}
