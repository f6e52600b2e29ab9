/*
 * Developer test screen view that holds no state and performs no test itself. Each
 * OnButton...Click method is a button hook that raises the event of the same meaning when a
 * listener is subscribed, and the listener runs the actual push, purchase or analytics call. A
 * press with no subscriber does nothing.
 */
using System;
using Modules.UI.Base;

namespace Modules.UI.Windows.Test
{
	/// <summary>
	/// Developer screen that fires test pushes, a test purchase and analytics events; one button per event.
	/// </summary>
	public class TestSDKWindow : UIWindowView
	{
		#region events

		/// <summary>
		/// Back and the three push events each have their own hook below, named after the event.
		/// </summary>
		public event Action BackClicked;
		public event Action PushLifesClicked;
		public event Action PushAllLifesClicked;
		public event Action PushUnlockClicked;
		public event Action IapClicked;
		/// <summary>
		/// The Rga group runs from RgaGameLaunch to RgaLevelResult. Each event is raised only by
		/// the OnButtonRga...Click hook with the matching name.
		/// </summary>
		public event Action RgaGameLaunch;
		public event Action RgaLevelStart;
		public event Action RgaLevelRetry;
		public event Action RgaMessageCollect;
		public event Action RgaSpinCollect;
		public event Action RgaAssetBuy;
		public event Action RgaMessageSend;
		public event Action RgaStore;
		public event Action RgaLevelResult;
		/// <summary>
		/// These last three events lack the Clicked suffix but are raised from their button hooks
		/// in the same way as the others.
		/// </summary>
		public event Action UpsightEvent;
		public event Action AddCoins;
		public event Action Achievement;

		#endregion

		#region public methods

		/// <summary>
		/// The null check makes a press harmless when no listener is attached; every hook below
		/// follows the same pattern.
		/// </summary>
		public void OnButtonBackClick() { if (BackClicked != null) BackClicked(); }

		public void OnButtonPushLifesClick() { if (PushLifesClicked != null) PushLifesClicked(); }

		public void OnButtonPushAllLifesClick() { if (PushAllLifesClicked != null) PushAllLifesClicked(); }

		public void OnButtonPushUnlockClick() { if (PushUnlockClicked != null) PushUnlockClicked(); }

		public void OnButtonIapClick() { if (IapClicked != null) IapClicked(); }

		public void OnButtonRgaGameLaunchClick() { if (RgaGameLaunch != null) RgaGameLaunch(); }

		public void OnButtonRgaLevelStartClick() { if (RgaLevelStart != null) RgaLevelStart(); }

		public void OnButtonRgaLevelRetryClick() { if (RgaLevelRetry != null) RgaLevelRetry(); }

		public void OnButtonRgaMessageCollectClick() { if (RgaMessageCollect != null) RgaMessageCollect(); }

		public void OnButtonRgaSpinCollectClick() { if (RgaSpinCollect != null) RgaSpinCollect(); }

		public void OnButtonRgaAssetBuyClick() { if (RgaAssetBuy != null) RgaAssetBuy(); }

		public void OnButtonRgaMessageSendClick() { if (RgaMessageSend != null) RgaMessageSend(); }

		public void OnButtonRgaStoreClick() { if (RgaStore != null) RgaStore(); }

		public void OnButtonRgaLevelResultClick() { if (RgaLevelResult != null) RgaLevelResult(); }

		public void OnButtonUpsightEventClick() { if (UpsightEvent != null) UpsightEvent(); }

		public void OnButtonAddCoinsClick() { if (AddCoins != null) AddCoins(); }

		public void OnButtonAchievementClick() { if (Achievement != null) Achievement(); }

		#endregion
	}
}
