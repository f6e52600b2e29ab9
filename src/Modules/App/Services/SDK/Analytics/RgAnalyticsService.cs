/*
 * Builds analytics events and sends each one through SendRGAnalytics to
 * PluginsManager.SendAnalyticsEvent. Public Track methods collect balances from the cached player
 * and temp model, then pass ordered positional values, which convertSubEvent joins with semicolons
 * into one subevent string. Power-up use counts (SetPowerupCount) and a first level state
 * (SetLevelStatus) build up during a level. TrackLevelResult reports them, and TrackLevel clears
 * them through ResetLevel. Initialize must run before the Track methods, since most of them read
 * _player or _tempModel. Release nulls both fields.
 */
using System.Collections.Generic;
using System.Linq;
using Common.Tools.Singleton;
using m3core.v3.type;
using Modules.App.Context;
using Modules.App.Domain;
using Modules.App.Models;
using Modules.App.Models.Types;
using Modules.App.Models.Types.Const;
using Modules.App.Services.State.Types;
using Newtonsoft.Json.Utilities;
using RGPlugins;
using Modules.App.Services.Network;
using UnityEngine;

namespace Modules.App.Services.SDK.Analytics
{
	public class RgAnalyticsService
	{
		/// <summary>
		/// Used as the currency name on every event that carries coin amounts.
		/// </summary>
		private const string _currencyCode = "1";

		/// <summary>
		/// Per-level power-up counters: SetPowerupCount raises them, TrackLevelResult reports them
		/// and ResetLevel zeroes them.
		/// </summary>
		private int _powerUpFrobsCount = 0;
		private int _powerUpSnozzCount = 0;
		private int _powerUpNetCount = 0;
		private int _powerUpSuitCaseCount = 0;
		private int _powerUpTrumpetCount = 0;
		/// <summary>
		/// Holds the first non-empty status set through SetLevelStatus since the last reset.
		/// </summary>
		private string _levelState = string.Empty;
		
		private Player _player;
		private TempModel _tempModel;
		/// <summary>
		/// Set by callers, and sent as the screen name in Facebook events.
		/// </summary>
		public string currentScreen;


        /// <summary>
        /// Caches the current Player object by reference. If the player model later switches to
        /// another Player, call InitPlayer so events read the new balances.
        /// </summary>
        public void Initialize()
		{
			PluginsManager.InitializeRGAnalytics ();
			_player = MonoSingleton<AppContext>.Instance.PlayerModel.CurrentPlayer;
			_tempModel = MonoSingleton<AppContext> .Instance.TempModel;
		}
		
		public void InitPlayer()
		{
			_player = MonoSingleton<AppContext>.Instance.PlayerModel.CurrentPlayer;
		}

		public void Release()
		{
			_player = null;
			_tempModel = null;
		}
		
		/// <summary>
		/// Optional fields default to empty strings, so events such as TrackEvent send only a name
		/// and subevent.
		/// </summary>
		private void SendRGAnalytics(string eventName, string subeventName = "", string currencyName = "", string currencyValue = "", string accountBalance = "")
		{
			PluginsManager.SendAnalyticsEvent (eventName, subeventName, currencyName, currencyValue, accountBalance);
		}

		private void SendRGAnalyticsParams(string eventName, string currencyName, string currencyValue, string accountBalance, params object[] list)
		{
			string subevent = convertSubEvent (list);
			SendRGAnalytics (eventName, subevent, currencyName, currencyValue, accountBalance);
		}

		/// <summary>
		/// Appends each element through string concatenation, with a semicolon between elements and
		/// none after the last. For example, {"a", 5, 0} gives "a;5;0". A null or empty array gives
		/// "", and a null element leaves an empty segment.
		/// </summary>
		private string convertSubEvent(object[] eventParams)
		{
			string subEvent = string.Empty;
			if (eventParams != null) {
				for (int i = 0, count = eventParams.Length; i < count; i++) {
					subEvent += eventParams[i];
					if (i != eventParams.Length - 1) {
						subEvent += ";";
					}
				}	
			}
			return subEvent;
		}
		
		public void TrackEvent(string eventName, string subevent)	
		{
			SendRGAnalytics(eventName, subevent);
		}

		/// <summary>
		/// Calls ResetLevel after sending, so the counters and level state are cleared.
		/// TrackLevelResult for the same level must therefore be called before this if its counts
		/// are to be reported.
		/// </summary>
		public void TrackLevel(string eventName, int level)
		{
			SendRGAnalytics(eventName, string.Concat(RgAnalyticsEvents.LevelN , level), string.Empty, string.Empty, string.Empty);
			ResetLevel();
		}


		/// <summary>
		/// Minutes come from Time.time, the seconds since the game started, divided by 60 and
		/// rounded. For example, 100 s gives 1.67 and then 2. The added value is always "0". The
		/// fields, in order, are the level label, minutes, the net, suitcase, trumpet, frobscottle
		/// and snozzcumber counts, the level state, stars, lives and the Source marker.
		/// </summary>
		public void TrackLevelResult(int level, int stars)
		{
			string balance = _player.AmountCoins.ToString();
			string addedValue = "0";
			int minutes =  Mathf.RoundToInt(Time.time/60);
			string minutesString = minutes.ToString();
			
			SendRGAnalyticsParams(RgAnalyticsEvents.LevelResult, _currencyCode, addedValue, balance, 
				string.Concat(RgAnalyticsEvents.LevelN, level), minutesString, _powerUpNetCount, _powerUpSuitCaseCount, _powerUpTrumpetCount,_powerUpFrobsCount, _powerUpSnozzCount,  _levelState, stars, _player.AmountLives, RgAnalyticsEvents.Source
			);
		}

		/// <summary>
		/// Zero padding puts the level label at position 8 of the subevent. TrackAssetBuy,
		/// TrackStore, TrackFB, TrackUnlockChapter and TrackAssetSend put it at the same position,
		/// so changing any field count shifts the later slots.
		/// </summary>
		private void TrackAssetCollect(string eventName, string subEvent, string rewardType, string rewardName, int count, string assetType, int level, int liveBalance, int coinsBalance, int coinsSource)
		{
			string balance = coinsBalance.ToString();
			string addedValue = coinsSource.ToString();
			
			SendRGAnalyticsParams(eventName, _currencyCode, addedValue, balance, 
				subEvent , rewardType, rewardName, count, assetType, 0, 0, 0, string.Concat(RgAnalyticsEvents.LevelN, level), liveBalance, RgAnalyticsEvents.Source
				);
		}

		/// <summary>
		/// coinsSink goes in the currency-value slot and the event is tagged with Sink instead of
		/// Source.
		/// </summary>
		private void TrackAssetBuy(string eventName, string itemName, string powerUpName, int count, int level, int liveBalance, int coinsBalance, int coinsSink)
		{
			string balance = coinsBalance.ToString();
			string addedValue = coinsSink.ToString();
			
			SendRGAnalyticsParams(eventName, _currencyCode, addedValue, balance, 
				itemName, powerUpName, count, 0, 0, 0, 0, 0, string.Concat(RgAnalyticsEvents.LevelN, level), liveBalance, RgAnalyticsEvents.Sink
			);
		}
		
		/// <summary>
		/// Uses the same rounded-minutes calculation as TrackLevelResult, followed by labels for
		/// both the last won level and the current level.
		/// </summary>
		private void TrackStore(string eventName, string itemName, int lastLevelWon, int level, int liveBalance, int coinsBalance, int coinsSource)
		{
			string balance = coinsBalance.ToString();
			string addedValue = coinsSource.ToString();
			int minutes =  Mathf.RoundToInt(Time.time/60);
			string minutesString = minutes.ToString();
			
			SendRGAnalyticsParams(eventName, _currencyCode, addedValue, balance, 
				itemName, minutesString, string.Concat(RgAnalyticsEvents.LevelN, lastLevelWon), 0, 0, 0, 0, 0, string.Concat(RgAnalyticsEvents.LevelN, level), liveBalance, RgAnalyticsEvents.Source
				);
		}
		
		/// <summary>
		/// Sends no currency fields; the subevent is just the message type and the item type,
		/// joined by a semicolon.
		/// </summary>
		private void TrackSocialShare(string eventName, string messageType, string itemType)
		{
			SendRGAnalyticsParams(eventName, string.Empty, string.Empty, string.Empty,
				messageType, itemType
				);
		}
		
		/// <summary>
		/// Reads the level and lives from _player at send time, so _player must be set.
		/// </summary>
		private void TrackFB(string eventName, string subEvent, string actionType, string screenName)
		{
			int level = _player.LastUnlockLevel;
			int liveBalance = _player.AmountLives;

			SendRGAnalyticsParams(eventName, string.Empty, string.Empty, string.Empty,
				subEvent, actionType, screenName, 0, 0, 0, 0, 0, string.Concat(RgAnalyticsEvents.LevelN, level), liveBalance
				);
		}

		/// <summary>
		/// time is in milliseconds and is divided by 86,400,000 ms per day with long integer
		/// division, which truncates. For example, 129,600,000 ms (1.5 days) gives 1. sinkCoins
		/// fills the currency-value slot, and the player's coin balance fills the account-balance
		/// slot.
		/// </summary>
		public void TrackUnlockChapter(string subEvent, long time = 0, int sinkCoins = 0)
		{
			 var timeInDay = time/(1000 * 60 * 60 * 24);
			 int days = (int) timeInDay;
			 
			int balance = _player.AmountCoins;
			int liveBalance = _player.AmountLives;
			int level = _player.LastUnlockLevel;
			
			string addedValue = balance.ToString();
			string sinkedValue = sinkCoins.ToString();
			
			SendRGAnalyticsParams(RgAnalyticsEvents.UnlockChapter, _currencyCode, sinkedValue, addedValue, subEvent, days.ToString(), 0, 0, 0, 0, 0, 0, string.Concat(RgAnalyticsEvents.LevelN, level), liveBalance, RgAnalyticsEvents.Sink);
		}

		private void TrackAssetSend(string eventName, string subEvent, string rewardType, string rewardName, int count, int level, int liveBalance, int coinsBalance, int coinsSource)
		{
			string balance = coinsBalance.ToString();
			string addedValue = coinsSource.ToString();
			
			SendRGAnalyticsParams(eventName, _currencyCode, addedValue, balance, 
				subEvent , rewardType, rewardName, count, RgAnalyticsEvents.MessageSend, 0, 0, 0, string.Concat(RgAnalyticsEvents.LevelN, level), liveBalance
				);
		}

		/// <summary>
		/// Takes the level from GetCurrentLevel; the overload below takes an explicit level
		/// instead.
		/// </summary>
		public void TrackBuy(string buyType, int count, int coinsSink, string powerUpName = "")
		{
			int level = GetCurrentLevel();
			TrackAssetBuy(RgAnalyticsEvents.AssetBuy, buyType, powerUpName, count, level, _player.AmountLives, _player.AmountCoins, coinsSink);
		}
		
		public void TrackBuy(string buyType, int count, int coinsSink, int level, string powerUpName = "")
		{
			TrackAssetBuy(RgAnalyticsEvents.AssetBuy, buyType, powerUpName, count, level, _player.AmountLives,_player.AmountCoins, coinsSink);
		}

		/// <summary>
		/// Sends the last completed level as the last-won label and LastUnlockLevel minus 1 as the
		/// current level.
		/// </summary>
		public void TrackStorePurrchase(string itemName, int coinsSource)
		{
			TrackStore(RgAnalyticsEvents.Store, itemName, _player.LastCompleteLevel , _player.LastUnlockLevel - 1, _player.AmountLives, _player.AmountCoins, coinsSource);
		}

		public void TrackSocialShare(string messageType, string typeItem)
		{
			TrackSocialShare(RgAnalyticsEvents.SocialShare, messageType, typeItem);
		}
		
		public void TrackFB(string subEvent, string actionType)
		{
			TrackFB(RgAnalyticsEvents.Facebook, subEvent, actionType, currentScreen);
		}
		
		/// <summary>
		/// The subevent is GoldCoins, then nine zeros, then Source, with no level label. The
		/// granted coins go in the currency-value slot.
		/// </summary>
		public void TrackStartCoins(int coins)
		{
			var level = _player.LastUnlockLevel;
			var liveBalance = _player.AmountLives;
			var balance = _player.AmountCoins;
			SendRGAnalyticsParams(RgAnalyticsEvents.FreeInitialCoins, _currencyCode, coins.ToString(), balance.ToString(), 
				RgAnalyticsEvents.GoldCoins, 0, 0, 0, 0, 0, 0, 0, 0, 0, RgAnalyticsEvents.Source
				);
		}

		/// <summary>
		/// A step-type call with step 0 is dropped before any event is built. The event name is
		/// FTUEN followed by the level.
		/// </summary>
		public void TrackFTUE(int level, string type, int step = 0)
		{
			if (type == RgAnalyticsEvents.FTUEStep && step == 0)
				return;

			var ftueType = GetFTUEType(type, step, level);
			
			SendRGAnalyticsParams(string.Concat(RgAnalyticsEvents.FTUEN, level), string.Empty, string.Empty, string.Empty,
				string.Concat(RgAnalyticsEvents.LevelN, level), ftueType);
		}

		/// <summary>
		/// Only the listed step pairs map to fixed constants: level 1 steps 1 to 3, level 2 steps 1
		/// to 2, level 3 steps 1 to 3 and level 4 steps 1 to 2. Any other pair falls through to
		/// LevelN, then the level, then the type. For example, level 2 step 3 yields LevelN + "2" +
		/// FTUEStep. Non-step types always take that concatenated form.
		/// </summary>
		private string GetFTUEType(string type, int step, int level)
		{
			var result = string.Empty;
			if (type == RgAnalyticsEvents.FTUEStep)
			{
				if (level == 1)
				switch (step)
				{
					case 1: return RgAnalyticsEvents.FTUE_1_1;
					case 2: return RgAnalyticsEvents.FTUE_1_2;
					case 3: return RgAnalyticsEvents.FTUE_1_3;
				}

				if (level == 2)
				switch (step)
				{
					case 1: return RgAnalyticsEvents.FTUE_2_1;
					case 2: return RgAnalyticsEvents.FTUE_2_2;
				}
				
				if (level == 3)
				switch (step)
				{
					case 1: return RgAnalyticsEvents.FTUE_3_1;
					case 2: return RgAnalyticsEvents.FTUE_3_2;
					case 3: return RgAnalyticsEvents.FTUE_3_3;
				}
				
				if (level == 4)
				switch (step)
				{
					case 1: return RgAnalyticsEvents.FTUE_4_1;
					case 2: return RgAnalyticsEvents.FTUE_4_2;
				}
			}

			result = string.Concat(RgAnalyticsEvents.LevelN, level, type);
			return result;
		}
		

		/// <summary>
		/// TypePower values without a case are ignored and leave every counter unchanged.
		/// </summary>
		public void SetPowerupCount(TypePower type )
		{
			switch(type)
			{
				case TypePower.POWER_UP_CASE:     		_powerUpSuitCaseCount++;         break;
				case TypePower.POWER_UP_TRUMPET:   		_powerUpTrumpetCount++;     	break;
				case TypePower.POWER_UP_FROBSCOTTLE:  	_powerUpFrobsCount++;     		break;
				case TypePower.POWER_UP_NET:  			_powerUpNetCount++;         	break;
			    case TypePower.POWER_UP_SNOZZCUMBER:  	_powerUpSnozzCount++;         	break;
				
			}
		}
		
		/// <summary>
		/// The first non-empty status wins until ResetLevel, and later calls are ignored. Passing
		/// null or empty leaves the slot open.
		/// </summary>
		public void SetLevelStatus(string type)
		{
			if (string.IsNullOrEmpty(_levelState))
			{
				_levelState = type;
			}
		}

		private void ResetLevel()
		{
			 _powerUpFrobsCount = 0;
			 _powerUpSnozzCount = 0;
			 _powerUpNetCount = 0;
			 _powerUpSuitCaseCount = 0;
			 _powerUpTrumpetCount = 0;
			 _levelState = string.Empty;
		}
		
		public void TrackMessages(List<Message> messages)
		{
			for (var i= 0; i < messages.Count;++i)
			{
				var message = messages[i];
				TrackMessage(message);
			}
		}
		
		/// <summary>
		/// Only Send actions on Life or Phizzwizard produce an event, which goes out as a social
		/// share typed MessageSend. Accept actions and other resource types send nothing.
		/// </summary>
		public void TrackMessage(Message message)
		{
			switch (message.ResourceType)
			{
				case MessageResourceType.Life:
				{
					switch (message.ActionType)
					{
						case MessageActionType.Send:
						{
							TrackSocialShare(RgAnalyticsEvents.MessageSend, RgAnalyticsEvents.Life);
							break;
						}
						case MessageActionType.Accept:
						{
							break;
						}
					}
					break;
				}
				case MessageResourceType.Phizzwizard:
				{
					switch (message.ActionType)
					{
						case MessageActionType.Send:
						{
							TrackSocialShare(RgAnalyticsEvents.MessageSend, RgAnalyticsEvents.Phizzwizards);
							break;
						}
						case MessageActionType.Accept:
						{
							break;
						}
					}
					break;
				}
			}
		}

		/// <summary>
		/// A LevelNumber other than -1 in the temp model is used as is. Otherwise the result is
		/// LastUnlockLevel minus 1, or 0 when no player is cached. _tempModel is read without a
		/// null check, so Initialize must have run.
		/// </summary>
		private int GetCurrentLevel()
		{
			if (_tempModel.LevelNumber != - 1)
				return _tempModel.LevelNumber;
			
			if (_player!=null)				
				return (_player.LastUnlockLevel - 1);
			
			 return 0;
		}
	}
}
