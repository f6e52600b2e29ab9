
/*
 * Fills the shared information popup and plays its sounds, based on a context value that other
 * code stores on _tempModel.PopupFacebookStateContext before showing it. Activation attaches four
 * handlers to the popup taken from _uiManager, and Deactivation detaches the same four, so
 * Deactivation must come after Activation. On each show, the Showing handler reads the context and
 * picks the title, description, button text and two pictures. The other handlers only play sounds,
 * so hiding the popup is left to whoever showed it.
 */
using Modules.Mediators.Base;
using Const = Modules.App.Models.Types.Const;
using Modules.UI.Popups.Information;

namespace Modules.Mediators.Popups.Information
{
    public class InformationPopupMediator : PopupViewMediator
    {
        /// <summary>
        /// Popup instance taken from _uiManager in Activation and set back to null in Deactivation,
        /// so it is null whenever the mediator is inactive.
        /// </summary>
        private PopupInformation _popupInformation;

        /// <summary>
        /// Subscribes with method groups. Calling Activation twice without a Deactivation in
        /// between would attach each handler twice, and every sound would then play twice per
        /// event.
        /// </summary>
        protected override void Activation()
        {
            _popupInformation = _uiManager.InformationPopup;
            _popupInformation.Showing += InformationPopup_Showing;
            _popupInformation.Hiding += InformationPopup_Hiding;
            _popupInformation.OkClicked += InformationPopup_OkClicked;
            _popupInformation.ContinueClicked += InformationPopup_ContinueClicked;
        }

        /// <summary>
        /// Removes exactly the handlers that Activation added, then drops the reference. It
        /// dereferences _popupInformation first, so it throws if Activation never ran.
        /// </summary>
        protected override void Deactivation()
        {

            _popupInformation.Showing -= InformationPopup_Showing;
            _popupInformation.Hiding -= InformationPopup_Hiding;
            _popupInformation.OkClicked -= InformationPopup_OkClicked;
            _popupInformation.ContinueClicked -= InformationPopup_ContinueClicked;
            _popupInformation = null;
        }

        private void InformationPopup_Showing()
        {
            #region Sound
            _soundManager.PlaySfx(Const.AppSounds.WindowOpen);
            #endregion

            #region Text
            // The context is read at show time, not at activation, so whoever shows the popup must
            // write it to _tempModel beforehand. MessagesPopupMediator does this when it sets
            // NoInternet just before calling Show.
            PopupInformationContext popupContext = _tempModel.PopupFacebookStateContext;

            // There is no default branch. A context value not listed here leaves every text and
            // picture as the previous showing set them.
            switch (popupContext)
            {
                case PopupInformationContext.Connected:
                    _popupInformation.SetTitle(_localizationManager.GetLocalizateText(Const.AppLocalisation.InformationPopupConnected));
                    _popupInformation.SetDescription(_localizationManager.GetLocalizateText(Const.AppLocalisation.InformationPopupConnectedFb));
                    _popupInformation.SetButtonText(_localizationManager.GetLocalizateText(Const.AppLocalisation.InformationPopupOk));
                    _popupInformation.SetStatePicture(_spriteProvider.FacebookIcon);
                    _popupInformation.SetDescriptionPicture(_spriteProvider.FacebookConnected);
                    break;
                case PopupInformationContext.Disconnected:
                    _popupInformation.SetTitle(_localizationManager.GetLocalizateText(Const.AppLocalisation.InformationPopupDisconnected));
                    _popupInformation.SetDescription(_localizationManager.GetLocalizateText(Const.AppLocalisation.InformationPopupDisconnectedFb));
                    _popupInformation.SetButtonText(_localizationManager.GetLocalizateText(Const.AppLocalisation.InformationPopupOk));
                    _popupInformation.SetStatePicture(_spriteProvider.FacebookIcon);
                    _popupInformation.SetDescriptionPicture(_spriteProvider.FacebookDisconnected);
                    break;
                // Connecting, CouldntConnect and CouldntConnectFB set the button label to the
                // literal "Continue". The other contexts use the localized InformationPopupOk key.
                case PopupInformationContext.Connecting:
                    _popupInformation.SetTitle(_localizationManager.GetLocalizateText(Const.AppLocalisation.InformationPopupConnecting));
                    _popupInformation.SetDescription(_localizationManager.GetLocalizateText(Const.AppLocalisation.InformationPopupConnectingFb));
                    _popupInformation.SetButtonText("Continue");
                    _popupInformation.SetStatePicture(_spriteProvider.FacebookConnectingIcon);
                    _popupInformation.SetDescriptionPicture(_spriteProvider.FacebookIcon);
                 break;
                case PopupInformationContext.CouldntConnect:
                    _popupInformation.SetTitle(_localizationManager.GetLocalizateText(Const.AppLocalisation.NoConnectPopupTitle));
                    _popupInformation.SetDescription(_localizationManager.GetLocalizateText(Const.AppLocalisation.NoConnectPopupDescription));
                    _popupInformation.SetButtonText("Continue");
                    _popupInformation.SetStatePicture(_spriteProvider.FacebookIcon);
                    _popupInformation.SetDescriptionPicture(_spriteProvider.FacebookDisconnected);
                    break;
                case PopupInformationContext.CouldntConnectFB:
                    _popupInformation.SetTitle(_localizationManager.GetLocalizateText(Const.AppLocalisation.InformationPopupCoudntConnectTitle));
                    _popupInformation.SetDescription(_localizationManager.GetLocalizateText(Const.AppLocalisation.InformationPopupCoudntConnectFB));
                    _popupInformation.SetButtonText("Continue");
                    _popupInformation.SetStatePicture(_spriteProvider.FacebookIcon);
                    _popupInformation.SetDescriptionPicture(_spriteProvider.FacebookDisconnected);
                    break;
                // NoInternet and NoInternetStore share the InformationPopupDisconnected title and
                // the FacebookConnectingError state picture. They differ only in the description
                // key.
                case PopupInformationContext.NoInternet:
                    _popupInformation.SetTitle(_localizationManager.GetLocalizateText(Const.AppLocalisation.InformationPopupDisconnected));
                    _popupInformation.SetDescription(_localizationManager.GetLocalizateText(Const.AppLocalisation.InformationPopupCoudntConnectInternet));
                    _popupInformation.SetButtonText(_localizationManager.GetLocalizateText(Const.AppLocalisation.InformationPopupOk));
                    _popupInformation.SetStatePicture(_spriteProvider.FacebookConnectingError);
                    _popupInformation.SetDescriptionPicture(_spriteProvider.FacebookDisconnected);
                    break;
                case PopupInformationContext.NoInternetStore:
                    _popupInformation.SetTitle(_localizationManager.GetLocalizateText(Const.AppLocalisation.InformationPopupDisconnected));
                    _popupInformation.SetDescription(_localizationManager.GetLocalizateText(Const.AppLocalisation.InformationPopupCoudntConnectInternetStore));
                    _popupInformation.SetButtonText(_localizationManager.GetLocalizateText(Const.AppLocalisation.InformationPopupOk));
                    _popupInformation.SetStatePicture(_spriteProvider.FacebookConnectingError);
                    _popupInformation.SetDescriptionPicture(_spriteProvider.FacebookDisconnected);
                    break;
            }
            #endregion
        }

        /// <summary>
        /// Only plays the close sound. Nothing here resets the texts, so they stay until the next
        /// Showing overwrites them.
        /// </summary>
        private void InformationPopup_Hiding()
        {
            #region Sound
            _soundManager.PlaySfx(Const.AppSounds.WindowClose);
            #endregion
        }

        /// <summary>
        /// Both button handlers only play the click sound. Any closing happens outside this
        /// mediator, for example through the delayed hide that MessagesPopupMediator schedules.
        /// </summary>
        private void InformationPopup_OkClicked()
        {
            #region Sound
            _soundManager.PlaySfx(Const.AppSounds.ClickButton);
            #endregion
        }
        private void InformationPopup_ContinueClicked()
        {
            #region Sound
            _soundManager.PlaySfx(Const.AppSounds.ClickButton);
            #endregion
        }
    }
}
