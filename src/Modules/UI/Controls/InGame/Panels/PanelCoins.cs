/*
 * Shows the player's coin balance. Setup subscribes to the player's ResourcesUpdated event and
 * refreshes at once; Clear unsubscribes and drops the player. Clear relies on a prior Setup, since
 * it uses the stored player.
 */
using System;
using Modules.App.Domain;
using Modules.UI.Base;
using UnityEngine;
using UnityEngine.UI;

namespace Modules.UI.Controls.InGame.Panels
{
	public class PanelCoins : UIViewBase
	{
		[SerializeField]
		private Text _textBalance;

		private Player _currentPlayer;

		public void SetBalanceText(string balance)
		{
			this._textBalance.text = balance;
		}

		public void Setup(Player currentPlayer)
		{
			this._currentPlayer = currentPlayer;
			this._currentPlayer.ResourcesUpdated += new Action(this.ResourcesUpdated);
			this.ResourcesUpdated();
		}

		public void Clear()
		{
			// A new delegate for the same method and target compares equal, so this removes the
			// subscription added in Setup.
			this._currentPlayer.ResourcesUpdated -= new Action(this.ResourcesUpdated);
			this._currentPlayer = null;
		}

		private void ResourcesUpdated()
		{
			if (this._currentPlayer == null)
			{
				return;
			}
			this.SetBalanceText(this._currentPlayer.AmountCoins.ToString());
		}
	}
}
