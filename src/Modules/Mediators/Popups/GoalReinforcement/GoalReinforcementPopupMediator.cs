/*
 * Connects the goal reinforcement popup to sound and localized text. Activation takes the popup
 * from the UI manager and subscribes its Showing and Hiding events; Deactivation removes them and
 * drops the reference, so it relies on an earlier Activation. Each showing plays the open sound,
 * then sets a description chosen by the current target type in the temp model, then sets the
 * title. Each hiding plays the close sound.
 */
using Modules.App.Models.Types.Const;
using Modules.Mediators.Base;
using Modules.UI;
using Modules.UI.Popups.Reinforcement;

namespace Modules.Mediators.Popups.GoalReinforcement
{
   public class GoalReinforcementPopupMediator : PopupViewMediator
   {
      private PopupGoalReinforcement _popupGoalReinforcement;

      #region Overrides of PopupViewMediator

      protected override void Activation()
      {
         _popupGoalReinforcement = _uiManager.GoalReinforcementPopup;
         // Deactivation must remove these same delegates.
         _popupGoalReinforcement.Showing += GoalReinforcementPopup_Showing;
         _popupGoalReinforcement.Hiding += GoalReinforcementPopup_Hiding;
      }

      protected override void Deactivation()
      {
         _popupGoalReinforcement.Showing -= GoalReinforcementPopup_Showing;
         _popupGoalReinforcement.Hiding -= GoalReinforcementPopup_Hiding;
         // Dropping the reference means the next Activation reads the popup from the UI manager
         // again.
         _popupGoalReinforcement = null;
      }

      #endregion

      #region Private methods

      private void GoalReinforcementPopup_Showing()
      {
         _soundManager.PlaySfx(AppSounds.WindowOpen);
         // Texts are rebuilt on every showing, so a target type that changed since the last
         // showing is picked up.
         SetPopupTexts();
      }

      private void GoalReinforcementPopup_Hiding()
      {
         _soundManager.PlaySfx(AppSounds.WindowClose);
      }

      private void SetPopupTexts()
      {

         var type = _tempModel.Target.type;
         // A target type not listed in this switch leaves the description as the popup already had
         // it; the title below is still set.
         switch (type)
         {
            case m3core.v3.type.TypeTarget.HIGHT_SCORE:
               _popupGoalReinforcement.SetDescription(_localizationManager.GetLocalizateText(AppLocalisation.GoalReinforcementPopupScore));
               break;
            case m3core.v3.type.TypeTarget.CLEAR_FLOOR:
               _popupGoalReinforcement.SetDescription(_localizationManager.GetLocalizateText(AppLocalisation.GoalReinforcementPopupClear));
               break;
            case m3core.v3.type.TypeTarget.RECIPE_SPECIAL:
               _popupGoalReinforcement.SetDescription(_localizationManager.GetLocalizateText(AppLocalisation.GoalReinforcementPopupDrop));
               break;
            case m3core.v3.type.TypeTarget.RECIPE:
               _popupGoalReinforcement.SetDescription(_localizationManager.GetLocalizateText(AppLocalisation.GoalReinforcementPopupJars));
               break;
         }
         // The title does not depend on the target type and is set after the description for every
         // type.
         _popupGoalReinforcement.SetPopupTitle(_localizationManager.GetLocalizateText(AppLocalisation.GoalReinforcementPopupTitle));
      }

      #endregion
   }
}
