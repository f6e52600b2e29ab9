/*
 * Connects the level celebration popup to sound and localized text. Activation subscribes the
 * popup's Showing and Hiding events, and Deactivation removes them and clears the reference. Each
 * showing plays the open sound and fills the popup with two localized strings and the current
 * level number from the temp model. Each hiding plays the close sound.
 */
using Modules.App.Models.Types.Const;
using Modules.Mediators.Base;
using Modules.UI;
using Modules.UI.Popups.LevelCelebration;

namespace Modules.Mediators.Popups.LevelCelebration
{
    public class LevelCelebrationPopupMediator : PopupViewMediator
    {
        private PopupLevelCelebration _popupLevelCelebration;

        #region Overrides of PopupViewMediator

      protected override void Activation()
      {
          _popupLevelCelebration = _uiManager.LevelCelebrationPopup;
          _popupLevelCelebration.Showing += LevelCelebrationPopup_Showing;
          _popupLevelCelebration.Hiding += LevelCelebrationPopup_Hiding;
      }

      protected override void Deactivation()
      {
         _popupLevelCelebration.Showing -= LevelCelebrationPopup_Showing;
         _popupLevelCelebration.Hiding -= LevelCelebrationPopup_Hiding;
         // Cleared after unsubscribing, so the next Activation reads the popup from the UI manager
         // again.
         _popupLevelCelebration = null;
      }

      #endregion

      #region Private methods

      private void LevelCelebrationPopup_Showing()
      {
         _soundManager.PlaySfx(AppSounds.WindowOpen);
         // The level number is converted to text here and passed to Setup between the two
         // localized strings, as three separate arguments.
         string description = _localizationManager.GetLocalizateText(AppLocalisation.LevelCelebratePopupLevel);
         string levelNumber = _tempModel.LevelNumber.ToString();
         string completed = _localizationManager.GetLocalizateText(AppLocalisation.LevelCelebratePopupCompleted);
         _popupLevelCelebration.Setup(description, levelNumber, completed);
      }

      private void LevelCelebrationPopup_Hiding()
      {
         _soundManager.PlaySfx(AppSounds.WindowClose);
      }

      #endregion
   }
}
