/*
 * Debug screen that edits the current player's coins, lives, level progress and power-ups through
 * the data service. Setup caches the window and the current player and subscribes each button
 * handler; Clear removes all of them and drops both references. The unlock cheats stop at level
 * 90, and every level cheat sets SelectedJourney from a last unlocked level before activating the
 * map loading state; Back returns to the map state. Handlers mix the cached _currentPlayer with
 * _playerModel.CurrentPlayer, which are the same object only while CurrentPlayer is not reassigned
 * after Setup.
 */
#region Using Directives

using Modules.App.Services.State.Types;
using Modules.UI.Windows.Test;
using Modules.States.Base;
using Modules.App.Domain;
using UnityEngine;
using Common.Tools;
using Modules.App.Context;

#endregion

namespace Modules.States.Test
{
	public class CheatsState : StateBase
	{

		#region Constants

		//==================================================
		//==================================================

		#endregion

		#region Fields

		//==================================================
		private CheatsWindow _cheatsWindow;
		private Player _currentPlayer;
		//==================================================

		#endregion

		#region Properties

		//==================================================
		public override AppStateType StateType
		{
			get
			{
				return AppStateType.CheatsState;
			}
		}
		//==================================================

		#endregion

		#region Methods

		//==================================================
		protected override void Setup()
		{
            _cheatsWindow = _uiManager.CheatsWindow;
            _currentPlayer = _playerModel.CurrentPlayer;
            _cheatsWindow.BackClicked += CheatsWindow_BackClicked;
            _cheatsWindow.Get100CoinsClicked += CheatsWindow_Get100CoinsClicked;
            _cheatsWindow.ResetAllLevelsClicked += CheatsWindow_ResetAllLevelsClicked;
            _cheatsWindow.UnlockAllLevelsClicked += CheatsWindow_UnlockAllLevelsClicked;
            _cheatsWindow.UnlockNextLevelClicked += CheatsWindow_UnlockNextLevelClicked;
            _cheatsWindow.AddLifeClicked += CheatsWindow_AddLife;
            _cheatsWindow.RemoveLifeClicked += CheatsWindow_RemoveLife;
            _cheatsWindow.AddKeyClicked += CheatsWindow_AddKey;
            _cheatsWindow.CompleteLocationLevels += CheatsWindow_CompleteLocationLevels;
            _cheatsWindow.ResetCoins += CheatsWindow_ResetCoins;
            _cheatsWindow.ResetLives += CheatsWindow_ResetLives;
            _cheatsWindow.Add10PowerUps += CheatsWindow_AddPowerups;
            _cheatsWindow.ResetPowerUps += CheatsWindow_ResetPowerups;
		}


        protected override void Clear()
		{
            _cheatsWindow.BackClicked -= CheatsWindow_BackClicked;
            _cheatsWindow.Get100CoinsClicked -= CheatsWindow_Get100CoinsClicked;
            _cheatsWindow.ResetAllLevelsClicked -= CheatsWindow_ResetAllLevelsClicked;
            _cheatsWindow.UnlockAllLevelsClicked -= CheatsWindow_UnlockAllLevelsClicked;
            _cheatsWindow.UnlockNextLevelClicked -= CheatsWindow_UnlockNextLevelClicked;
            _cheatsWindow.AddLifeClicked -= CheatsWindow_AddLife;
            _cheatsWindow.RemoveLifeClicked -= CheatsWindow_RemoveLife;
            _cheatsWindow.AddKeyClicked -= CheatsWindow_AddKey;
            _cheatsWindow.CompleteLocationLevels -= CheatsWindow_CompleteLocationLevels;
            _cheatsWindow.ResetCoins -= CheatsWindow_ResetCoins;
            _cheatsWindow.ResetLives -= CheatsWindow_ResetLives;
            _cheatsWindow.Add10PowerUps -= CheatsWindow_AddPowerups;
            _cheatsWindow.ResetPowerUps -= CheatsWindow_ResetPowerups;
			_currentPlayer = null;
            _cheatsWindow = null;
		}


		protected override void Activation(AppStateType fromState)
		{
			_uiManager.ShowWindow (_cheatsWindow);
		}

        private void CheatsWindow_BackClicked()
        {
            _stateManager.Activate(_stateManager.MapState);
        }
		private void CheatsWindow_Get100CoinsClicked()
        {
			_currentPlayer.AmountCoins += 100;

			_dataService.UpdateCoins ();
		}

		private void CheatsWindow_ResetAllLevelsClicked()
		{
			// Progress is deleted first, then the player is reset to level 1 unlocked with none
			// completed and saved, so the journey lookup below uses level 1.
			_dataService.DeleteProgress();

			_playerModel.CurrentPlayer.LastUnlockLevel = 1;
			_playerModel.CurrentPlayer.LastCompleteLevel = 0;
			_dataService.UpdatePlayer();
						
			_journeyModel.SelectedJourney = _journeyModel.GetJourneyByNumLevel(_currentPlayer.LastUnlockLevel);
			_stateManager.Activate(_stateManager.LoadingMapState);
		}
		private void CheatsWindow_UnlockAllLevelsClicked()
		{
			// Jumps straight to 90, the same limit at which the other unlock cheats stop.
			_currentPlayer.LastUnlockLevel = 90;

			_dataService.UpdatePlayer ();

			_journeyModel.SelectedJourney = _journeyModel.GetJourneyByNumLevel(_currentPlayer.LastUnlockLevel);
            _stateManager.Activate(_stateManager.LoadingMapState);
		}
		private void CheatsWindow_UnlockNextLevelClicked()
		{
			// Equality check: at 90 nothing changes and no state switch happens; from 89 one click
			// reaches 90.
			if(_currentPlayer.LastUnlockLevel == 90)
			{
				return;
			}

			_currentPlayer.LastUnlockLevel++;

			_dataService.UpdatePlayer ();

			_journeyModel.SelectedJourney = _journeyModel.GetJourneyByNumLevel (_currentPlayer.LastUnlockLevel);
            _stateManager.Activate(_stateManager.LoadingMapState);
		}
		private void CheatsWindow_AddLife()
		{
			// A life is added only below Player.MaxLives, but the timer and life count are
			// refreshed in both cases.
			if(_currentPlayer.AmountLives < Player.MaxLives)
			{
				_dataService.AddLifes (1);
			}
			_playerModel.CurrentPlayer.UpdateTimerAndAmountLifes();
		}
		private void CheatsWindow_RemoveLife()
		{
			// The guard keeps RemoveLife from being called at zero lives.
			if(_currentPlayer.AmountLives > 0)
			{
				_dataService.RemoveLife ();
			}
		}
		private void CheatsWindow_AddKey()
		{
			_dataService.AddPhizzwizard (1);
		}
		private void CheatsWindow_CompleteLocationLevels()
		{
			if(_currentPlayer.LastUnlockLevel == 90)
			{
				return;
			}

			// The journey is chosen from the current level before the loop, and the loop advances
			// while that same journey holds the next level: at level 12 with a journey ending at
			// 15, it unlocks 13, 14 and 15, saving after each, and stops when 16 is not in it.
			_journeyModel.SelectedJourney = _journeyModel.GetJourneyByNumLevel (_currentPlayer.LastUnlockLevel);

			while (_journeyModel.SelectedJourney.HasLevel (_currentPlayer.LastUnlockLevel+1))
			{
				_currentPlayer.LastUnlockLevel++;

				_dataService.UpdatePlayer ();
			}

			_stateManager.Activate (_stateManager.LoadingMapState);
		}
		private void CheatsWindow_ResetCoins()
		{
			_currentPlayer.AmountCoins = 0;
			_dataService.UpdateCoins();
		}
		private void CheatsWindow_ResetLives()
		{
			int lives = _currentPlayer.AmountLives;
			// Runs once per life counted at the start and rechecks before each removal, so 3 lives
			// give at most 3 RemoveLife calls; the timer refresh and save follow.
			for(int i = lives; i > 0; i--)
			{
				if(_currentPlayer.AmountLives > 0)
				{
					_dataService.RemoveLife ();
				}
			}

			_playerModel.CurrentPlayer.UpdateTimerAndAmountLifes();

			_dataService.UpdatePlayer ();

		}
		private void CheatsWindow_AddPowerups()
		{
			// Adds 10 to each of the five power-up counts, then saves them with one UpdatePowerUps
			// call.
			int amount = 10;
			_currentPlayer.AmountPowerupCase += amount;
			_currentPlayer.AmountPowerupDreamTrumpet += amount;
			_currentPlayer.AmountPowerupFrobscottle += amount;
			_currentPlayer.AmountPowerupNet += amount;
			_currentPlayer.AmountPowerupSnozzcumber += amount;

			_dataService.UpdatePowerUps();
		}
		private void CheatsWindow_ResetPowerups()
		{
			// Zeros the same five counts and saves once.
			int amount = 0;
			_currentPlayer.AmountPowerupCase = amount;
			_currentPlayer.AmountPowerupDreamTrumpet = amount;
			_currentPlayer.AmountPowerupFrobscottle = amount;
			_currentPlayer.AmountPowerupNet = amount;
			_currentPlayer.AmountPowerupSnozzcumber = amount;

			_dataService.UpdatePowerUps();
		}
		//==================================================

		#endregion

	}
}
