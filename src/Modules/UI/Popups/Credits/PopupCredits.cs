/*
 * Shows the credits text in a scrollable area: the caller sets the title and the two content
 * texts. The content RectTransform and the ScrollRect are exposed so a caller can size or scroll
 * them. A close press raises CloseClicked only when it has subscribers.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using Modules.UI.Base;

namespace Modules.UI.Popups.Credits
{
    public class PopupCredits : UIPopupView
    {
        [SerializeField]
        private Text _textTitle;
        [SerializeField]
        private Text _textContentReliance;
        [SerializeField]
        private Text _textContentILogos;
        [SerializeField]
        private RectTransform _rectContent;
        [SerializeField]
        private ScrollRect _scrollRect;

        public event Action CloseClicked;

        public RectTransform RectContent { get { return _rectContent; } }

        public ScrollRect ScrollRect { get { return _scrollRect; } }

        public void SetContentILogosText(string text) { _textContentILogos.text=text; }

        public void SetContentRelianceText(string text) { _textContentReliance.text=text; }
        
        public void SetTitle(string title) { _textTitle.text = title; }
        
        private void OnCloseClicked() { if (CloseClicked != null) CloseClicked(); }
        
        public void OnButtonCloseClick() { OnCloseClicked(); }

    }
}
