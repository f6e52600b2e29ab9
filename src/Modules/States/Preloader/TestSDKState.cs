/*
 * Debug screen whose buttons each fire one SDK or service call with hard-coded values: local
 * notifications, a consumable purchase, analytics events, an Upsight billboard and milestone, a
 * coin grant and the achievements view. Setup subscribes a handler to each window event, and Clear
 * removes every one of them before dropping the window reference; the order differs but the sets
 * match. Back returns to the menu state, and three of the analytics buttons only write a log line.
 */
#region Using Directives

using System;
using Common.Tools;
using Common.Tools.Singleton;
using Modules.App.Models.Types.Const;
using Modules.App.Services.State.Types;
using Modules.States.Base;
using Modules.UI.Windows.Test;
using UnityEngine;

#endregion

namespace Modules.States.Preloader
{
	public class TestSDKState : StateBase
	{

		#region Constants

		//==================================================
		//==================================================

		#endregion

		#region Fields

		//==================================================
		private TestSDKWindow _testSDKWindow;
		//==================================================

		#endregion

		#region Properties

		//==================================================
		public override AppStateType StateType
		{
			get
			{
				return AppStateType.TestSDK;
			}
		}
		//==================================================

		#endregion

		#region Methods

		//==================================================
		protected override void Setup()
		{
            _testSDKWindow = _uiManager.TestSDKWindow;
			_testSDKWindow.BackClicked += TestSDKWindow_BackClicked; 
			_testSDKWindow.PushLifesClicked += TestSdkWindow_PushLifesClicked;
            _testSDKWindow.PushAllLifesClicked += TestSdkWindow_PushAllLivesRefillClicked;
            _testSDKWindow.PushUnlockClicked += TestSdkWindow_PushUnlockClicked;
			_testSDKWindow.IapClicked += TestSdkWindow_IapPurchase;
			_testSDKWindow.RgaGameLaunch += TestSdkWindow_RgaGameLaunch;
			_testSDKWindow.RgaLevelStart += TestSdkWindow_RgaLevelStart;
			_testSDKWindow.RgaLevelRetry += TestSdkWindow_RgaLevelRestart;
			_testSDKWindow.RgaMessageCollect += TestSdkWindow_RgaMessageCollect;
			_testSDKWindow.RgaSpinCollect += TestSdkWindow_RgaSpinCollect;
			_testSDKWindow.RgaAssetBuy += TestSdkWindow_RgaBuy;
			_testSDKWindow.RgaMessageSend += TestSdkWindow_RgaMessageSend;
			_testSDKWindow.RgaStore += TestSdkWindow_RgaStore;
			_testSDKWindow.RgaLevelResult += TestSdkWindow_RgaLevelResult;
			_testSDKWindow.UpsightEvent += TestSdkWindow_Upsight;
			_testSDKWindow.AddCoins += TestSdkWindow_AddCoins;
			_testSDKWindow.Achievement += TestSdkWindow_Achievement;
		}

		protected override void Clear()
		{
			// Removal order does not matter for event delegates; what matters is that each += in
			// Setup has a -= here.
			_testSDKWindow.BackClicked -= TestSDKWindow_BackClicked; 
			_testSDKWindow.PushLifesClicked -= TestSdkWindow_PushLifesClicked;
			_testSDKWindow.PushUnlockClicked -= TestSdkWindow_PushUnlockClicked;
			_testSDKWindow.PushAllLifesClicked -= TestSdkWindow_PushAllLivesRefillClicked;
			_testSDKWindow.IapClicked -= TestSdkWindow_IapPurchase;
			_testSDKWindow.RgaGameLaunch -= TestSdkWindow_RgaGameLaunch;
			_testSDKWindow.RgaLevelStart -= TestSdkWindow_RgaLevelStart;
			_testSDKWindow.RgaLevelRetry -= TestSdkWindow_RgaLevelRestart;
			_testSDKWindow.RgaMessageCollect -= TestSdkWindow_RgaMessageCollect;
			_testSDKWindow.RgaSpinCollect -= TestSdkWindow_RgaSpinCollect;
			_testSDKWindow.RgaAssetBuy -= TestSdkWindow_RgaBuy;
			_testSDKWindow.RgaMessageSend -= TestSdkWindow_RgaMessageSend;
			_testSDKWindow.RgaStore -= TestSdkWindow_RgaStore;
			_testSDKWindow.RgaLevelResult -= TestSdkWindow_RgaLevelResult;
			_testSDKWindow.UpsightEvent -= TestSdkWindow_Upsight;
			_testSDKWindow.AddCoins -= TestSdkWindow_AddCoins;
			_testSDKWindow.Achievement -= TestSdkWindow_Achievement;
			_testSDKWindow = null;
		}


		protected override void Activation(AppStateType fromState)
		{
			_uiManager.ShowWindow(_testSDKWindow);
		}

		private void TestSDKWindow_BackClicked()
		{
			_stateManager.Activate(_stateManager.MenuState);
		}

		private void TestSdkWindow_PushLifesClicked()
		{
			Debug.Log ("TestSdkWindow_PushLifesClicked");
			// The three push tests differ only in message text and the second argument: 20*1000
			// here, 15*1000 for unlock and 30*1000 for all lives. The icon name is shared and the
			// remaining strings are empty.
			_notificationService.SendNotification ("life refill test", 20*1000, string.Empty, "app_icon.png", string.Empty, string.Empty, string.Empty);
		}

		private void TestSdkWindow_PushUnlockClicked()
		{
			Debug.Log ("TestSdkWindow_PushUnlockClicked");
			_notificationService.SendNotification ("push unlock test", 15*1000, string.Empty, "app_icon.png", string.Empty, string.Empty, string.Empty);
		}

		private void TestSdkWindow_PushAllLivesRefillClicked()
		{
			Debug.Log ("TestSdkWindow_PushAllLivesRefillClicked");
			_notificationService.SendNotification ("push all lives refill test", 30*1000, string.Empty, "app_icon.png", string.Empty, string.Empty, string.Empty);
		}

		private void TestSdkWindow_IapPurchase()
		{
		 	Debug.Log ("TestSdkWindow_IapPurchase");
		 	// Buys the consumable with the fixed product id pack01, the same id the store
		 	// analytics test reports.
		 	_iapPurchase.PurchaseConsumable("pack01");
		}

		private void TestSdkWindow_RgaGameLaunch()
		{
			Debug.Log ("TestSdkWindow_RgaGameLaunch");
			_rgAnalyticsService.TrackEvent (RgAnalyticsEvents.GameLaunch, RgAnalyticsEvents.GameLaunch);
		}

		private void TestSdkWindow_RgaLevelStart()
		{
			Debug.Log ("TestSdkWindow_RgaLevelStart");
			_rgAnalyticsService.TrackEvent (RgAnalyticsEvents.LevelStart, RgAnalyticsEvents.LevelN + 1);
		}

		private void TestSdkWindow_RgaLevelRestart()
		{
			Debug.Log ("TestSdkWindow_RgaLevelRestart");
			_rgAnalyticsService.TrackEvent (RgAnalyticsEvents.LevelRetry, RgAnalyticsEvents.LevelN + 1);
		}

		private void TestSdkWindow_RgaLevelResult()
		{
			Debug.Log ("TestSdkWindow_RgaLevelResult");
			// Fixed arguments 1 and 2; nothing is read from the player.
			_rgAnalyticsService.TrackLevelResult (1, 2);
		}

		/// <summary>
		/// This handler, spin collect and message send make no analytics call and only log, so
		/// pressing them checks the button wiring alone.
		/// </summary>
		private void TestSdkWindow_RgaMessageCollect()
		{
			Debug.Log ("TestSdkWindow_RgaMessageCollect");
		}

		private void TestSdkWindow_RgaSpinCollect()
		{
			Debug.Log ("TestSdkWindow_RgaSpinCollect");
		}

		private void TestSdkWindow_RgaMessageSend()
		{
			Debug.Log ("TestSdkWindow_RgaMessageSend");
		}

		private void TestSdkWindow_RgaBuy()
		{
			Debug.Log ("TestSdkWindow_RgaBuy");
			// All arguments are fixed test values.
			_rgAnalyticsService.TrackBuy ("powerup", 3, 1, 10, "powerup_name");
		}

		private void TestSdkWindow_RgaStore()
		{
			Debug.Log ("TestSdkWindow_RgaStore");
			_rgAnalyticsService.TrackStorePurrchase("pack01", 10);
		}

		private void TestSdkWindow_Upsight()
		{
			Debug.Log ("TestSdkWindow_Upsight");
			// Prepares the main-menu billboard first, then records the main-menu milestone with a
			// null second argument.
			_upsightService.PrepareBillboard (UpsightEvents.MainMenu);
			_upsightService.RecordMilestone (UpsightEvents.MainMenu, null);
		}

		private void TestSdkWindow_AddCoins()
		{
			Debug.Log ("TestSdkWindow_AddCoins");
			// Changes the model first and then calls UpdateCoins, so the update works from the new
			// total, e.g. 250 coins become 350.
			_playerModel.CurrentPlayer.AmountCoins+=100;
			_dataService.UpdateCoins();
		}
		private void TestSdkWindow_Achievement()
		{
			Debug.Log ("TestSdkWindow_Achievement");
			// Reaches the social service through the AppContext singleton instead of the
			// _socialGameService field that MenuState uses.
			MonoSingleton<Modules.App.Context.AppContext>.Instance.SocialGameService.ShowAchievments();
		}
		//==================================================

		#endregion

	}
}
