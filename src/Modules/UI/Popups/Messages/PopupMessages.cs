/*
 * Drives a message-list popup. It exposes a template message item and the content container so a
 * caller can build the list, and it clears that list on request. The close and accept-send
 * handlers raise CloseClicked and AcceptSendClicked. Items report through OnSendRequestClick,
 * which raises SendRequestClicked with the item. A finished send comes back through
 * OnSendRequestComplete, which invokes SendRequstComplete with the message.
 */
using System;
using Modules.App.Domain;
using Modules.UI.Base;
using Modules.UI.Controls.Common.Popups;
using UnityEngine;
using UnityEngine.UI;

namespace Modules.UI.Popups.Messages
{
    public class PopupMessages : UIPopupView
    {
        /// <summary>
        /// This is a public delegate field rather than an event, so outside code can assign or
        /// invoke it directly, and an assignment replaces any earlier subscriber.
        /// </summary>
        public Action<Message> SendRequstComplete;

        [SerializeField] private PanelMessageItem _panelMessageItem;
        [SerializeField] private RectTransform _rectMessagesContent;
        [SerializeField] private Text _textTitle;
        [SerializeField] private Text _textButtonAcceptSend;

        #region Events

        public event Action CloseClicked;
        public event Action SendClicked;
        public event Action AcceptClicked;
        public event Action AcceptSendClicked;
        public event Action<PanelMessageItem> SendRequestClicked;

        #endregion

        #region Properties

        public PanelMessageItem PanelMessageItem
        {
            get { return _panelMessageItem; }
        }

        public RectTransform RectMessagesContent
        {
            get { return _rectMessagesContent; }
        }

        #endregion

        #region Methods

        public void RemoveAllMessageItems()
        {
            // Destroy is deferred to the end of the frame, so the children stay in the hierarchy
            // and in childCount until then. Iterating the transform while destroying works because
            // nothing is detached immediately.
            foreach (Transform item in _rectMessagesContent)
            {
                Destroy(item.gameObject);
            }
        }

        #endregion

        #region Methods:Private

        private void OnCloseClicked()
        {
            if (CloseClicked != null)
            {
                CloseClicked();
            }
        }

        private void OnSendClicked()
        {
            if (SendClicked != null)
            {
                SendClicked();
            }
        }

        private void OnAcceptClicked()
        {
            if (AcceptClicked != null)
            {
                AcceptClicked();
            }
        }

        private void OnAcceptSendClicked()
        {
            if (AcceptSendClicked != null)
            {
                AcceptSendClicked();
            }
        }

        #endregion

        #region Events handlers

        public void OnButtonCloseClick()
        {
            OnCloseClicked();
        }

        public void OnButtonAcceptSendClick()
        {
            OnAcceptSendClicked();
        }

        #endregion

        #region Callbacks

        public void OnSendRequestClick(PanelMessageItem messageItem)
        {
            // Nothing is raised without a subscriber, so an item click with no listener is
            // dropped.
            if (SendRequestClicked != null)
            {
                SendRequestClicked(messageItem);
            }
        }

        public void OnSendRequestComplete(Message message)
        {
            if (SendRequstComplete != null)
            {
                SendRequstComplete(message);
            }
        }

        #endregion

        #region View

        public void SetTitle(string title)
        {
            _textTitle.text = title;
        }

        public void SetButtonAcceptSendText(string text)
        {
            _textButtonAcceptSend.text = text;
        }

        #endregion
    }
}
