/*
 * Displays the current player's lives, coins and life-refill timer. Setup stores the player,
 * subscribes to its ResourcesUpdated event and draws everything immediately. Clear unsubscribes
 * and drops the player, so each Setup pairs with a Clear. Update refreshes the timer and lives
 * every frame while a player is set. Coin changes reported by the event appear after a 0.8 second
 * delay, while Setup shows coins at once.
 */
using System;
using Modules.App.Domain;
using Modules.UI.Base;
using UnityEngine;
using UnityEngine.UI;

namespace Modules.UI.Controls.Map.Panels
{
    public class PanelResources : UIOrientationControlView
    {
        #region Fields

        [SerializeField]
        private RectTransform _coinsTransform;
        [SerializeField]
        private Text _textAmountLives;
        [SerializeField]
        private Text _textAmountCoins;

        /// <summary>
        /// Holds the latest coin amount until the delayed call writes it. If several updates arrive
        /// within 0.8 seconds, each scheduled call shows the newest value.
        /// </summary>
        private int _amountCoins;

        [SerializeField]
        private Text _textTime;

        private Player _currentPlayer;
        /// <summary>
        /// Shown in the timer text when lives are full or the timer comes back as
        /// DateTime.MinValue. It stays empty until SetFullLivesText is called.
        /// </summary>
        private string _textFullLives = string.Empty;

        #endregion

        #region Public methods

        public void Setup(Player currentPlayer)
        {
            _currentPlayer = currentPlayer;
            _currentPlayer.ResourcesUpdated += ResourcesUpdated;

            ResourcesSetup();
        }

        /// <summary>
        /// _currentPlayer is dereferenced, so this throws without a preceding Setup.
        /// </summary>
        public void Clear()
        {
            _currentPlayer.ResourcesUpdated -= ResourcesUpdated;
            _currentPlayer = null;
        }

        public void SetFullLivesText(string text)
        {
            _textFullLives = text;
        }

        /// <summary>
        /// Returns the coin transform's world position shifted by 2 units along x.
        /// </summary>
        public Vector3 GetCoinsPos()
        {
            var transformPosition = _coinsTransform.transform.position;
            return new Vector3(transformPosition.x + 2, transformPosition.y, transformPosition.z);
        }

        #endregion

        #region Private methods

        private void Update()
        {
            SetAmountTime();
        }

        private void SetAmountLives(int amountLives)
        {
            _textAmountLives.text = amountLives.ToString();
        }

        private void SetAmountCoinsNow(int amountCoins)
        {
            _textAmountCoins.text = amountCoins.ToString();
        }

        private void SetAmountCoins(int amountCoins)
        {
            _amountCoins = amountCoins;

            // Invoke finds the method by its name string, so renaming SetAmountCoinsDelayed breaks
            // this call without a compile error.
            Invoke("SetAmountCoinsDelayed", 0.8f);
        }

        private void SetAmountCoinsDelayed()
        {
            _textAmountCoins.text = _amountCoins.ToString();
        }

        private void SetAmountTime()
        {
            if (_currentPlayer == null)
            {
                return;
            }

            // At full lives the timer is not advanced. The method shows the lives count and the
            // full-lives text, then returns.
            if (_currentPlayer.AmountLives == Player.MaxLives)
            {
                SetAmountLives(_currentPlayer.AmountLives);

                _textTime.text = _textFullLives;

                return;
            }

            // Lives are drawn after this call so they reflect whatever the call leaves in
            // AmountLives.
            var timer = _currentPlayer.UpdateTimerAndAmountLifes();

            SetAmountLives(_currentPlayer.AmountLives);

            if (timer == DateTime.MinValue)
            {
                _textTime.text = _textFullLives;
            }
            else
            {
                // Only the minutes and seconds of the timer are shown, so a time of day of
                // 00:04:37 reads 04:37 and any hours are dropped.
                _textTime.text = string.Format("{0:mm:ss}", timer);
            }
        }

        private void ResourcesSetup()
        {
            if (_currentPlayer == null)
            {
                return;
            }

            SetAmountLives(_currentPlayer.AmountLives);
            SetAmountCoinsNow(_currentPlayer.AmountCoins);
            SetAmountTime();
        }

        private void ResourcesUpdated()
        {
            if (_currentPlayer == null)
            {
                return;
            }

            SetAmountLives(_currentPlayer.AmountLives);
            SetAmountCoins(_currentPlayer.AmountCoins);
            SetAmountTime();
        }

        #endregion
    }
}
