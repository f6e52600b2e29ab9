/*
 * Shows the player's lives, the refill price and a countdown to the next life. Setup stores the
 * player, writes the price and writes the current life count. After that, Unity's per-frame Update
 * calls SetAmountTime, which asks the player to advance its life timer and then refreshes the
 * count and timer labels. Until Setup has run, Update does nothing because the player is null. The
 * ask-friends, refill and close buttons each raise a matching event, which is skipped when nothing
 * is subscribed.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Modules.UI.Base;
using App = Modules.App.Domain;

namespace Modules.UI.Popups.GetMoreLives
{
    public class PopupGetMoreLives : UIPopupView
    {
        [SerializeField]
        private Text _textTitle;

        [SerializeField]
        private Text _textTimerTitle;

        [SerializeField]
        private Text _textTimer;

        [SerializeField]
        private Text _textAmountLives;

        [SerializeField]
        private Text _textPriceRefillLives;

        [SerializeField]
        private Text _textButtonAskFriends;

        [SerializeField]
        private Text _textButtonRefillLives;

        [SerializeField]
        private Text _textDescription;

        /// <summary>
        /// This is set only by Setup and is null until then, which SetAmountTime checks on every
        /// frame.
        /// </summary>
        private Modules.App.Domain.Player _currentPlayer;

        public event Action AskFriendsClicked;

        public event Action RefillLivesClicked;

        public event Action CloseClicked;

        public void Setup(Modules.App.Domain.Player currentPlayer, int priceRefillLives)
        {
            _currentPlayer=currentPlayer;

            SetPriceRefillLives(priceRefillLives);

            ResourcesUpdate();
        }

        /// <summary>
        /// Unity calls this once per frame while the component is enabled, so the countdown label
        /// keeps refreshing while the popup is active.
        /// </summary>
        public void Update() { SetAmountTime();

        }

        private void SetAmountTime()
        {
            if(_currentPlayer==null)
                return;
            // When lives are at the maximum, the player's timer is not advanced and the label just
            // reads "Full".
            if( _currentPlayer.AmountLives==Modules.App.Domain.Player.MaxLives)
            {
                SetAmountLives(_currentPlayer.AmountLives);
                _textTimer.text = "Full";
                return;
            }
            // This call can change AmountLives, so the count is written after it. A return of
            // DateTime.MinValue is treated as "no wait left".
            DateTime currentTime = _currentPlayer.UpdateTimerAndAmountLifes();
            SetAmountLives(_currentPlayer.AmountLives);
            if (currentTime==DateTime.MinValue)
            {

                _textTimer.text ="Full";
            }
            else
            {
                // The "mm:ss" format takes only the minute and second fields of the DateTime, so a
                // value at 00:04:30 shows "04:30" and any hour or date part is not shown.
                _textTimer.text = String.Format("{0:mm:ss}", currentTime);
            }
        }

        private void ResourcesUpdate()
        {
            SetAmountLives(_currentPlayer.AmountLives);
        }

        private void SetAmountLives(int amountLives)
        {
            _textAmountLives.text=amountLives.ToString();
        }

        public void SetTitleText(string textTitle) { _textTitle.text = textTitle; }

        public void SetTimerTitleText(string textTitle) { _textTimerTitle.text = textTitle; }

        public void SetButtonAskFriendsText(string text) { _textButtonAskFriends.text = text; }
        
        public void SetButtonRefilLivesText(string text) { _textButtonRefillLives.text = text; }

        public void SetDescriptionText(string text) { _textDescription.text = text; }

        private void SetTime(TimeSpan timeSpan) { }
        
        private void SetPriceRefillLives(int priceRefillLives) { _textPriceRefillLives.text = priceRefillLives.ToString(); }

        public void OnButtonCloseClick() {OnCloseClicked(); }

        private void OnAskFriendsClicked() { if (AskFriendsClicked != null) AskFriendsClicked(); }

        private void OnRefillLivesClicked() { if (RefillLivesClicked != null) RefillLivesClicked(); }

        private void OnCloseClicked() { if (CloseClicked != null) CloseClicked(); }

        public void OnButtonAskFriendsClick() { OnAskFriendsClicked(); }
        
        public void OnButtonRefillLivesClick() { OnRefillLivesClicked(); }
    }
}
