/*
 * Builds one panel per pending friend message inside the messages popup, sends the requests behind
 * those messages one at a time or all at once, and keeps the map's mail counter in step. Showing
 * localizes the button labels and format templates. SetMessages then clones panels from the
 * popup's template, wires each panel's send event to the popup, and subscribes to the avatar
 * loader while any panel still lacks friend avatars. A single send removes that one message and
 * its panel on success, while a successful bulk send empties everything. Hiding also destroys the
 * panels, and Deactivation unhooks the popup and avatar-loader events.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;


using Const = Modules.App.Models.Types.Const;

using Modules.Mediators.Base;

using Modules.App.Domain;
using Modules.App.Services.State.Types;
using Modules.App.Services.Facebook;
using Modules.App.Services.Network;

using Modules.UI.Popups.Messages;
using Modules.UI.Controls.Common.Popups;
using Modules.UI.Popups.Information;
using Modules.UI.Windows.Map;

namespace Modules.Mediators.Popups.Messages
{
    public class MessagesPopupMediator : PopupViewMediator
    {
        private MapWindow _mapWindow;

        private PopupMessages _popupMessages;
        private PopupInformation _popupInformation;

        /// <summary>
        /// Taken from _messageModel on each show. The send handlers remove entries from this list
        /// or clear it.
        /// </summary>
        private List<Message> _messages;
        /// <summary>
        /// Every live panel created by SetMessages. It becomes null after ClearMessagesPanels,
        /// which makes the next SetMessages start new lists.
        /// </summary>
        private List<PanelMessageItem> _messagesPanels;
        /// <summary>
        /// Panels whose message still had friends without avatars when they were built.
        /// UpdateMessagesPanels refreshes only these.
        /// </summary>
        private List<PanelMessageItem> _messagesFroUpdateAvatas;

        /// <summary>
        /// True while UpdateMessagesPanels is subscribed to
        /// _avatarsLoaderService.EventLoadingComplete, so Deactivation and CheckAvatarsFriends know
        /// whether an unsubscribe is due.
        /// </summary>
        private bool _connectToEvent;

        private string _buttonAcceptText = string.Empty;
        private string _buttonSendText = string.Empty;

        /// <summary>
        /// Templates filled in Showing. {0} takes a friend name, and in the plural forms {1} takes
        /// the friend count.
        /// </summary>
        private string _templateFriendsKeyAsk = string.Empty;
        private string _templateFriendsKeySend = string.Empty;

        private string _templateFriendsLifeAsk = string.Empty;
        private string _templateFriendsLifeSend = string.Empty;

        private string _templateFriendKeyAsk = string.Empty;
        private string _templateFriendKeySend = string.Empty;

        private string _templateFriendLifeAsk = string.Empty;
        private string _templateFriendLifeSend = string.Empty;
        
        /// <summary>
        /// Seconds the no-internet information popup stays up before HidePopupDelay hides it.
        /// </summary>
        private float _hideDelay = 3.0f;
        
        protected override void Activation()
        {

            _mapWindow = _uiManager.MapWindow;
            _popupInformation = _uiManager.InformationPopup;
            _popupMessages = _uiManager.MessagesPopup;
            _popupMessages.Showing += MessagesPopup_Showing;
            _popupMessages.Hiding += MessagesPopup_Hiding;
            _popupMessages.CloseClicked += MessagesPopup_CloseClicked;
            _popupMessages.AcceptSendClicked += MessagesPopup_AcceptSendClicked;
            _popupMessages.AcceptClicked += MessagesPopup_AcceptClicked;
            _popupMessages.SendClicked += MessagesPopup_SendClicked;
            _popupMessages.SendRequestClicked += MessagesPopup_SendRequest;
        }

        /// <summary>
        /// Unhooks the popup events first, then the avatar event only if it is still subscribed.
        /// Panels are not destroyed here; they go when the popup hides or when a bulk send
        /// succeeds.
        /// </summary>
        protected override void Deactivation()
        {
            _popupMessages.Showing -= MessagesPopup_Showing;
            _popupMessages.Hiding -= MessagesPopup_Hiding;
            _popupMessages.CloseClicked -= MessagesPopup_CloseClicked;
            _popupMessages.AcceptSendClicked -= MessagesPopup_AcceptSendClicked;
            _popupMessages.AcceptClicked -= MessagesPopup_AcceptClicked;
            _popupMessages.SendClicked -= MessagesPopup_SendClicked;
            _popupMessages.SendRequestClicked -= MessagesPopup_SendRequest;

            _popupMessages = null;
            _popupInformation = null;
            _mapWindow = null;

            if (_messagesFroUpdateAvatas != null)
            {
                _messagesFroUpdateAvatas.Clear();
            }

            if (_connectToEvent)
            {
                _avatarsLoaderService.EventLoadingComplete -= UpdateMessagesPanels;
                _connectToEvent = false;
            }
            _avatarsLoaderService = null;
            _messagesFroUpdateAvatas = null;
        }

        private void MessagesPopup_Showing()
        {
            #region Sound
            _soundManager.PlaySfx(Const.AppSounds.WindowOpen);
            #endregion

            #region Text
            _popupMessages.SetTitle(_localizationManager.GetLocalizateText(Const.AppLocalisation.MessagesPopupTitle));
            _popupMessages.SetButtonAcceptSendText(_localizationManager.GetLocalizateText(Const.AppLocalisation.MessagesPopupButtonAcceptSend));

            _buttonAcceptText = _localizationManager.GetLocalizateText(Const.AppLocalisation.MessagesPopupButtonAccept);
            _buttonSendText = _localizationManager.GetLocalizateText(Const.AppLocalisation.MessagesPopupButtonSend);

            // Example: if MessagesPopupKeyAsk_2_1 gives A and MessagesPopupKeyAsk_2_2 gives B, the
            // template is "{0} A {1} B". GetDescriptionText then formats it with the first
            // friend's name and the friend count.
            _templateFriendsKeyAsk = "{0} " + _localizationManager.GetLocalizateText(Const.AppLocalisation.MessagesPopupKeyAsk_2_1) + " {1} " + _localizationManager.GetLocalizateText(Const.AppLocalisation.MessagesPopupKeyAsk_2_2);
            _templateFriendsKeySend = "{0} " + _localizationManager.GetLocalizateText(Const.AppLocalisation.MessagesPopupKeySent_2_1) + " {1} " + _localizationManager.GetLocalizateText(Const.AppLocalisation.MessagesPopupKeySent_2_2);

            // The plural life-ask text is used as it is, with no name or count, so no placeholders
            // are added to it.
            _templateFriendsLifeAsk = _localizationManager.GetLocalizateText(Const.AppLocalisation.MessagesPopupLifeAsk_2);
            _templateFriendsLifeSend = "{0} " + _localizationManager.GetLocalizateText(Const.AppLocalisation.MessagesPopupLifeSent_2_1) + " {1} " + _localizationManager.GetLocalizateText(Const.AppLocalisation.MessagesPopupLifeSent_2_2);

            _templateFriendKeyAsk = "{0} " + _localizationManager.GetLocalizateText(Const.AppLocalisation.MessagesPopupKeyAsk_1);
            _templateFriendKeySend = "{0} " + _localizationManager.GetLocalizateText(Const.AppLocalisation.MessagesPopupKeySent_1);

            _templateFriendLifeAsk = "{0} " + _localizationManager.GetLocalizateText(Const.AppLocalisation.MessagesPopupLifeAsk_1);
            _templateFriendLifeSend = "{0} " + _localizationManager.GetLocalizateText(Const.AppLocalisation.MessagesPopupLifeSent_1);
            #endregion

            // Re-read on every show, so each showing builds panels from the model's current list.
            _messages = _messageModel.Messages;

            SetMessages(_messages);

        }

        /// <summary>
        /// Destroys the panels on every hide, so the next Showing rebuilds them from the model
        /// instead of appending to the old ones.
        /// </summary>
        private void MessagesPopup_Hiding()
        {
            #region Sound
            _soundManager.PlaySfx(Const.AppSounds.WindowClose);
            #endregion

            ResetMessagesPanels();
        }

        private void MessagesPopup_CloseClicked()
        {
            #region Sound
            _soundManager.PlaySfx(Const.AppSounds.CrossButtonClickSfx);
            #endregion

            _uiManager.Hide(_popupMessages);
        }

        private void MessagesPopup_AcceptSendClicked()
        {
            #region Sound
            _soundManager.PlaySfx(Const.AppSounds.ClickButton);
            #endregion

            // Sends every message in one request. On success, analytics records them, the popup's
            // items and this mediator's panels are destroyed, the list is emptied and the map mail
            // counter is set to 0. The error callback does nothing, so after a failure the panels
            // and the list stay as they were.
            _dataService.SendMessagesRequests(_messages, () =>
            {
                _rgAnalyticsService.TrackMessages(_messages);

                _popupMessages.RemoveAllMessageItems();
                ClearMessagesPanels();

                _messages.Clear();

                _mapWindow.SetupPanelsMail(0);

            }, (int errorCode) => {


            });

         
        }

        /// <summary>
        /// This handler and the send handler below only play the click sound. Sending a single
        /// message goes through SendRequestClicked instead.
        /// </summary>
        private void MessagesPopup_AcceptClicked()
        {
            #region Sound
            _soundManager.PlaySfx(Const.AppSounds.ClickButton);
            #endregion
            
        }

        private void MessagesPopup_SendClicked()
        {
            #region Sound
            _soundManager.PlaySfx(Const.AppSounds.ClickButton);
            #endregion
            
        }

        /// <summary>
        /// Sends one panel's message. When NetworkService.IsConnect() returns false, it shows the
        /// information popup with the NoInternet context, schedules its hide after _hideDelay
        /// seconds, and sends nothing.
        /// </summary>
        private void MessagesPopup_SendRequest(PanelMessageItem messageItem)
        {          
            #region Sound
            _soundManager.PlaySfx(Const.AppSounds.ClickButton);
            #endregion

            if (!NetworkService.IsConnect())
            {
                // The context must be written before Show, because InformationPopupMediator reads
                // it in its Showing handler.
                _tempModel.PopupFacebookStateContext = PopupInformationContext.NoInternet;

                _uiManager.Show(_popupInformation);
                _uiManager.HidePopupDelay(_popupInformation, _hideDelay);

                return;
            }

            var message = messageItem.Message;

            // On success, the message leaves _messages, and the panel is unhooked from the popup's
            // click handler, dropped from both panel lists and has its GameObject destroyed. The
            // map counter then shows the remaining count, so 3 messages become 2. No error
            // callback is passed.
            _dataService.SendMessageRequest(message, () =>
            {
                _rgAnalyticsService.TrackMessage(message);

                _messages.Remove(message);

                messageItem.OnSendRequetsClicked -= _popupMessages.OnSendRequestClick;
                _messagesPanels.Remove(messageItem);
                _messagesFroUpdateAvatas.Remove(messageItem);
                MonoBehaviour.Destroy(messageItem.gameObject);
                                         
                _popupMessages.OnSendRequestComplete(message);

                _mapWindow.SetupPanelsMail(_messages.Count);

            }, null);
    
        }    


        /// <summary>
        /// Appends one panel per message to whatever panels already exist and does not clear
        /// earlier ones. Each message needs at least one entry in Friends, because Friends[0]
        /// supplies the name for the description.
        /// </summary>
        public void SetMessages(List<Message> messages)
        {
            if (_messagesPanels == null)
            {
                _messagesPanels = new List<PanelMessageItem>();
                _messagesFroUpdateAvatas = new List<PanelMessageItem>();
            }

 
            foreach (var message in messages)
            {
                Sprite messagePicture = _spriteProvider.GetMessagePicture(message.ResourceType);

                // Clones the popup's template panel. The clone is placed under RectMessagesContent
                // further down.
                var messagePanel = MonoBehaviour.Instantiate(_popupMessages.PanelMessageItem);

                messagePanel.Message = message;
                string description = GetDescriptionText(message.ResourceType, message.ActionType, message.Friends[0].Name, message.Friends.Count);

                messagePanel.OnSendRequetsClicked += _popupMessages.OnSendRequestClick;

                messagePanel.SetButtonAcceptText( _buttonAcceptText);
                messagePanel.SetButtonSendText(_buttonSendText);

                // Shows the accept button only for Accept and the send button only for Send. Any
                // other action type hides both.
                messagePanel.SetButtonsVisible(message.ActionType == MessageActionType.Accept, message.ActionType == MessageActionType.Send);


                messagePanel.SetDescription(description);
                messagePanel.SetMessagePicture(messagePicture);
                messagePanel.SetFriends(_spriteProvider, message.Friends);

                // Panels with friends missing avatars are kept for later refreshes, and the flag
                // requests the loader subscription after the loop.
                if (message.HasFirendsWithoutAvatar())
                {
                    _connectToEvent = true;
                    _messagesFroUpdateAvatas.Add(messagePanel);                
                }        

                var transform = messagePanel.transform;
                transform.SetParent(_popupMessages.RectMessagesContent);
                // Resets the scale after reparenting, because SetParent keeps the world scale by
                // default, which can leave a local scale other than one under the content
                // rectangle.
                transform.localScale = Vector3.one;

                _messagesPanels.Add(messagePanel);
            }


            if (_connectToEvent)
            {
                // Removing the handler before adding it keeps exactly one subscription when
                // SetMessages runs again while already subscribed.
                _avatarsLoaderService.EventLoadingComplete -= UpdateMessagesPanels;
                _avatarsLoaderService.EventLoadingComplete += UpdateMessagesPanels;
            }

        }

        /// <summary>
        /// Runs on every avatar load, whichever friend it was for. CheckAvatarsFriends may
        /// unsubscribe first, but every tracked panel's friends are still redrawn for this last
        /// event.
        /// </summary>
        private void UpdateMessagesPanels(FBFriend friend)
        {
            CheckAvatarsFriends();
            for (int i = 0; i < _messagesFroUpdateAvatas.Count; i++)
            {           
                Message message = _messagesFroUpdateAvatas[i].Message;
                _messagesFroUpdateAvatas[i].SetFriends(_spriteProvider, message.Friends);
            }
        }

        /// <summary>
        /// Keeps the subscription while any tracked panel's message still has a friend without an
        /// avatar, returning at the first one found. Otherwise it clears the flag and unsubscribes.
        /// With no tracked panels at all, it unsubscribes straight away.
        /// </summary>
        private void CheckAvatarsFriends()
        {
            if (!_connectToEvent)
            {
                return;
            }

            var count = _messagesFroUpdateAvatas.Count;

            for (int i = 0; i < count; i++)
            {
                if (_messagesFroUpdateAvatas[i].Message.HasFirendsWithoutAvatar())
                {
                    return;
                }
            }

            _connectToEvent = false;   
            _avatarsLoaderService.EventLoadingComplete -= UpdateMessagesPanels;

        }


        /// <summary>
        /// Unhooks and destroys every panel, empties the tracked list and sets _messagesPanels to
        /// null, which makes SetMessages allocate both lists anew. It touches neither the avatar
        /// subscription nor _messages.
        /// </summary>
        private void ClearMessagesPanels()
        {
            if (_messagesPanels == null)
            {
                return;
            }

            foreach (PanelMessageItem messagePanel in _messagesPanels)
            {
                messagePanel.OnSendRequetsClicked -= _popupMessages.OnSendRequestClick;
                MonoBehaviour.Destroy(messagePanel.gameObject);
            }

            if (_messagesFroUpdateAvatas != null)
            {
                _messagesFroUpdateAvatas.Clear();
            }

            _messagesPanels = null;

        }

        /// <summary>
        /// Skips clearing when there are no panels. An empty list is kept and reused by the next
        /// SetMessages.
        /// </summary>
        private void ResetMessagesPanels()
        {
            if (_messagesPanels == null)
            {
                return;
            }

            if (_messagesPanels.Count == 0)
            {
                return;
            }

            ClearMessagesPanels();
        }

        /// <summary>
        /// Picks a template from the friend count, the resource type and the action. Accept uses
        /// the Send templates, and every other action uses the Ask templates. Resource types other
        /// than Life and Phizzwizard give an empty string.
        /// </summary>
        private string GetDescriptionText(MessageResourceType resourcesType, MessageActionType actionType, string friendName, int amountFriends)
        {
            string description = string.Empty;

            // Exactly one friend uses the singular templates with only the name; for example, Life
            // with Accept formats _templateFriendLifeSend into the name followed by the
            // MessagesPopupLifeSent_1 text. Any other count, zero included, takes the plural
            // branch.
            if (amountFriends == 1)
            {
                switch (resourcesType)
                {
                    case MessageResourceType.Life:

                        if (actionType == MessageActionType.Accept )
                        {
                            description = string.Format(_templateFriendLifeSend, friendName);

                        }
                        else
                        {
                            description = string.Format(_templateFriendLifeAsk, friendName);
                        }                       

                        break;
                    case MessageResourceType.Phizzwizard:

                        if (actionType == MessageActionType.Accept)
                        {
                            description = string.Format(_templateFriendKeySend, friendName);
                        }
                        else
                        {
                            description = string.Format(_templateFriendKeyAsk, friendName);
                        }

                        break;
                 }

                return description;
            }          

            switch (resourcesType)
            {
                 case MessageResourceType.Life:

                    if (actionType == MessageActionType.Accept)
                    {
                        description = string.Format(_templateFriendsLifeSend, friendName, amountFriends);
                    }
                    else
                    {

                        // Plural life asks return the plain localized text, so neither the name
                        // nor the count is shown.
                        description = _templateFriendsLifeAsk;
                    }
                   
                    break;
                case MessageResourceType.Phizzwizard:

                    if (actionType == MessageActionType.Accept)
                    {
                        description = string.Format(_templateFriendsKeySend, friendName, amountFriends);
                    }
                    else
                    {
                        description = string.Format(_templateFriendsKeyAsk, friendName, amountFriends);
                    }

                    break;
            }

            return description;
        }       
    }
}
