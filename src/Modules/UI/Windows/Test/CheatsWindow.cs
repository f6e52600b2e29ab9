/*
 * Cheats screen view that holds no state and applies no cheat itself. Each OnButton...Click method
 * is a button hook that raises the event of the same meaning when a listener is subscribed.
 * Whatever listens decides what each cheat does. A press with no subscriber is a no-op.
 */
using System;
using Modules.UI.Base;

namespace Modules.UI.Windows.Test
{
	/// <summary>
	/// Cheats screen (only reachable when the app settings enable cheats); one button per cheat.
	/// </summary>
	public class CheatsWindow : UIWindowView
	{
		#region events

		public event Action BackClicked;
		public event Action Get100CoinsClicked;
		public event Action ResetAllLevelsClicked;
		public event Action UnlockAllLevelsClicked;
		public event Action UnlockNextLevelClicked;
		public event Action AddLifeClicked;
		public event Action RemoveLifeClicked;
		public event Action AddKeyClicked;
		/// <summary>
		/// The last five events drop the Clicked suffix in their names, but they are raised from
		/// their button hooks in the same way as the others.
		/// </summary>
		public event Action CompleteLocationLevels;
		public event Action ResetCoins;
		public event Action ResetLives;
		public event Action Add10PowerUps;
		public event Action ResetPowerUps;

		#endregion

		#region public methods

		/// <summary>
		/// The null check keeps a press harmless when nothing listens, here and in every hook
		/// below.
		/// </summary>
		public void OnButtonBackClick() { if (BackClicked != null) BackClicked(); }

		public void OnButtonGet100CoinsClick() { if (Get100CoinsClicked != null) Get100CoinsClicked(); }

		public void OnButtonResetAllLevelsClick() { if (ResetAllLevelsClicked != null) ResetAllLevelsClicked(); }

		public void OnButtonUnlockAllLevelsClick() { if (UnlockAllLevelsClicked != null) UnlockAllLevelsClicked(); }

		public void OnButtonUnlockNextLevelClick() { if (UnlockNextLevelClicked != null) UnlockNextLevelClicked(); }

		public void OnButtonAddLifeClick() { if (AddLifeClicked != null) AddLifeClicked(); }

		public void OnButtonRemoveLifeClick() { if (RemoveLifeClicked != null) RemoveLifeClicked(); }

		public void OnButtonAddKeyClick() { if (AddKeyClicked != null) AddKeyClicked(); }

		public void OnButtonCompleteLocationLevelsClick() { if (CompleteLocationLevels != null) CompleteLocationLevels(); }

		public void OnButtonResetCoinsClick() { if (ResetCoins != null) ResetCoins(); }

		public void OnButtonResetLivesClick() { if (ResetLives != null) ResetLives(); }

		public void OnButtonAdd10PowerUpsClick() { if (Add10PowerUps != null) Add10PowerUps(); }

		public void OnButtonResetPowerUpsClick() { if (ResetPowerUps != null) ResetPowerUps(); }

		#endregion
	}
}
