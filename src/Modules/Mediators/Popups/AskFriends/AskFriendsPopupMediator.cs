/*
 * Drives the ask-friends popup for three request kinds, chosen by
 * _tempModel.PopupAskFriendsContext, which must be set before the popup shows. On Showing, the
 * context picks the localized title, toggle, select-all and send texts, plus a button icon for
 * lives and Phizzwizard. The popup is then filled with the friend list from
 * AppContext.Instance.FriendModel, and Hiding clears it. Send reads the same context again to pick
 * the _dataService request for the selected friends and the share event to track. Activation
 * subscribes four popup events and Deactivation removes the same four.
 */
using Common.Tools;
using Modules.App.Context;
using Modules.App.Models.Types.Const;
using Modules.App.Services.Network;
using Modules.Mediators.Base;
using Modules.UI;
using Modules.UI.Popups.UnlockLocation;
using System;
using UnityEngine;

namespace Modules.Mediators.Popups.AskFriends
{
    public class AskFriendsPopupMediator : PopupViewMediator
    {
        private PopupAskFriends _popupAskFriends;

        public AskFriendsPopupMediator()
        {
        }

        protected override void Activation()
        {
            _popupAskFriends = _uiManager.AskFriendsPopup;
            _popupAskFriends.Showing += AskFriendsPopup_Showing;
            _popupAskFriends.Hiding += AskFriendsPopup_Hiding;
            _popupAskFriends.CloseClicked += PopupAskFriends_CloseClicked;
            _popupAskFriends.SendClicked += PopupAskFriends_SendClicked;
        }

        protected override void Deactivation()
        {
            _popupAskFriends.Showing -= AskFriendsPopup_Showing;
            _popupAskFriends.Hiding -= AskFriendsPopup_Hiding;
            _popupAskFriends.CloseClicked -= PopupAskFriends_CloseClicked;
            _popupAskFriends.SendClicked -= PopupAskFriends_SendClicked;
            _popupAskFriends = null;
        }

        private void AskFriendsPopup_Showing()
        {
            _soundManager.PlaySfx(AppSounds.WindowOpen);

            // The context is read at show time, so it must already hold the wanted value.
            // GetMoreLivesPopupMediator sets AskLives just before showing this popup.
            var askContext = _tempModel.PopupAskFriendsContext;

            // A value matching no case sets no text or icon here, but the friend list below is
            // still loaded.
            switch (askContext)
            {
                case PopupAskFriendsContext.AskGifts:
                    _popupAskFriends.SetTitle(_localizationManager.GetLocalizateText(AppLocalisation.AskFriendsPopupTitle));
                    _popupAskFriends.SetToggleAllFriendsTitleText(_localizationManager.GetLocalizateText(AppLocalisation.AskFriendsPopupAllFriends));
                    _popupAskFriends.SetToggleLORVOZAFriendsTitleText(_localizationManager.GetLocalizateText(AppLocalisation.AskFriendsPopupLORVOZAFriends));
                    _popupAskFriends.SetAllSelectText(_localizationManager.GetLocalizateText(AppLocalisation.AskFriendsPopupSelectAll));
                    _popupAskFriends.SetButtonSendText(_localizationManager.GetLocalizateText(AppLocalisation.AskFriendsPopupSend));
                    break;
                case PopupAskFriendsContext.AskLives:
                    _popupAskFriends.SetTitle(_localizationManager.GetLocalizateText(AppLocalisation.AskLivesPopupTitle));
                    _popupAskFriends.SetToggleAllFriendsTitleText(_localizationManager.GetLocalizateText(AppLocalisation.AskLivesPopupAllFriends));
                    _popupAskFriends.SetToggleLORVOZAFriendsTitleText(_localizationManager.GetLocalizateText(AppLocalisation.AskLivesPopupLORVOZAFriends));
                    _popupAskFriends.SetAllSelectText(_localizationManager.GetLocalizateText(AppLocalisation.AskLivesPopupSelectAll));
                    _popupAskFriends.SetButtonSendText(_localizationManager.GetLocalizateText(AppLocalisation.AskLivesPopupSend));
                    _popupAskFriends.SetButtonIcon(_spriteProvider.MessageLife);
                    break;
                case PopupAskFriendsContext.AskPhizzwizard:
                    _popupAskFriends.SetTitle(_localizationManager.GetLocalizateText(AppLocalisation.AskPhizzwizardPopupTitle));
                    _popupAskFriends.SetToggleAllFriendsTitleText(_localizationManager.GetLocalizateText(AppLocalisation.AskPhizzwizardPopupAllFriends));
                    _popupAskFriends.SetToggleLORVOZAFriendsTitleText(_localizationManager.GetLocalizateText(AppLocalisation.AskPhizzwizardPopupLORVOZAFriends));
                    _popupAskFriends.SetAllSelectText(_localizationManager.GetLocalizateText(AppLocalisation.AskPhizzwizardPopupSelectAll));
                    _popupAskFriends.SetButtonSendText(_localizationManager.GetLocalizateText(AppLocalisation.AskPhizzwizardPopupSend));
                    _popupAskFriends.SetButtonIcon(_spriteProvider.MessagePhizzwizard);
                    break;
            }

            // This runs after the switch for every context. The list is taken fresh from the
            // shared FriendModel on each show.
            _popupAskFriends.Setup(AppContext.Instance.FriendModel.GetFriendsList());
        }

        private void AskFriendsPopup_Hiding()
        {
            _soundManager.PlaySfx(AppSounds.WindowClose);
            // Clearing on hide means each show starts from a new Setup with the current friend
            // list.
            _popupAskFriends.Clear();
        }

        private void PopupAskFriends_CloseClicked()
        {
            _soundManager.PlaySfx(AppSounds.CrossButtonClickSfx);
            _uiManager.Hide(_popupAskFriends);
        }

        private void PopupAskFriends_SendClicked()
        {
            _soundManager.PlaySfx(AppSounds.ClickButton);
            // The context is read again at click time, so it must not change between showing the
            // popup and pressing send.
            var askContext = _tempModel.PopupAskFriendsContext;

            switch (askContext)
            {
                case PopupAskFriendsContext.AskGifts:

                    break;
                case PopupAskFriendsContext.AskLives:
                    // Both callbacks are null, so this mediator gets no completion or failure
                    // notice. The analytics event is tracked right after the request is issued,
                    // not when it completes.
                    _dataService.SendRequestLifes(_popupAskFriends.GetSelectedFriends(), null, null);
                    _rgAnalyticsService.TrackSocialShare(RgAnalyticsEvents.MessageAsk, RgAnalyticsEvents.Life);
                    break;
                case PopupAskFriendsContext.AskPhizzwizard:
                    // Only a completion log is attached and the failure argument is null. Tracking
                    // again happens immediately after the request call.
                    _dataService.SendRequestPhizzwizard(_popupAskFriends.GetSelectedFriends(), () => { Debug.Log("Send Request Phizzwizard Complete"); }, null);                    
                    _rgAnalyticsService.TrackSocialShare(RgAnalyticsEvents.MessageAsk, RgAnalyticsEvents.Phizzwizards);
                    break;
            }
        }
    }
}
