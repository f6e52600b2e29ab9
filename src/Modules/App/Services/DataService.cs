namespace Modules.App.Services
{
    using System;
    using System.Collections.Generic;
    using Common.Tools.Singleton;
    using Models;
    using Domain;
    using SQLite;
    using SQLite.Wrap;
    using UnityEngine;

    using Network;
    using Network.Request;
    using Network.Response;

    using m3core.v3.impl;
    using State.Types;
    using m3core.v3.type;
    using m3core.v3.api;

    using Facebook;
    using Locations;
    using Newtonsoft.Json;

    using Bundle;
    using Localization;
    using SDK.Analytics;
    public class DataService
    {
        private const int TimeForOneLife = 15;
        private const int TimeForTwoLife = 20;
        private const int TimeForLastLifes = 25;

        private const int DefAmountFriendsScore = 5;
        private const int MaxPhizzwizards = 3;
        private const int SizeCuttingMessages = 5;

        private FacebookService _facebookService;
        private NetworkService _networkService;
        private SQLGameService _sqlDataService;

        private PlayerModel _playerModel;
        private FriendModel _friendModel;
        private MessageModel _messageModel;
        private GameLocationModel _gameLocationModel;
        private JourneyModel _journeyModel;
        private LocalizationManager _localizationManager;

        private RgAnalyticsService _rgAnalyticsService;

        private Dictionary<int, List<FbFriendScore>> _loadedFriendsScore;

        public DataService() { }

        public void Initialize()
        {
            var appContext = MonoSingleton<Context.AppContext>.Instance;
            _facebookService = appContext.FacebookService;
            _networkService = appContext.NetworkService;
            _sqlDataService = appContext.SQLGameService;

            _playerModel = appContext.PlayerModel;
            _friendModel = appContext.FriendModel;
            _messageModel = appContext.MessageModel;
            _gameLocationModel = appContext.GameLocationModel;
            _journeyModel = appContext.JourneyModel;
            _localizationManager = appContext.LocalizationManager;
            _rgAnalyticsService = appContext.RgAnalyticsService;
        }

        public void Release()
        {
            _facebookService = null;
            _networkService = null;
            _sqlDataService = null;

            _playerModel = null;
            _friendModel = null;
            _messageModel = null;
            _gameLocationModel = null;
            _journeyModel = null;
            _localizationManager = null;

            _rgAnalyticsService = null;
        }

        #region Login
        //MARK: - Login

        /// <summary>
        /// Login player on device
        /// </summary>
        public void LoginDevice()
        {
            InitializeLocalPlayer();
        }
        /// <summary>
        /// Login player on facebook. 
        /// </summary>
        /// <param name="OnSuccess">On synchonization complete.</param>
        /// <param name="OnSynchoniztion">Call when synchoniztion started.</param>
        /// <param name="OnFail">If error  called. 0 - Missing internet connection. 2 - Error the Facebook. 3 - Cancelled.</param>
        public void LoginFacebook(Action OnSuccess, Action OnSynchoniztion, Action<int> OnFail)
        {
            if (!NetworkService.IsConnect())
            {
                if (OnFail != null)
                {
                    OnFail(ResponseStatus.NOT_CONNECTION);
                }
                return;
            }
            _facebookService.Login((FBResult fbResponse) =>
            {
                if (OnSynchoniztion != null)
                {
                    OnSynchoniztion();
                }
                if (fbResponse.Error == null && !fbResponse.Cancelled)
                {
                    var faceBookId = (string)fbResponse.ResultDictionary["user_id"];

                    SynchonizationByFacebook(faceBookId, OnSuccess, OnFail);
                }
                else if (fbResponse.Error != null && fbResponse.Cancelled == false)
                {
                    if (OnFail != null)
                    {
                        OnFail(ResponseStatus.FB_CONNECTION_FAIL);
                    }
                }
                else if (fbResponse.Cancelled)
                {
                    if (OnFail != null)
                    {
                        OnFail(ResponseStatus.FB_CANCEL);
                    }
                }
            });
        }

        /// <summary>
        /// Loads the friends from FB.
        /// </summary>
        /// <param name="OnSuccess">On success.</param>
        public void LoadFriendsFromFB(Action OnSuccess)
        {
            if (!_facebookService.IsLoggedIn() || !NetworkService.IsConnect())
            {
                if (OnSuccess != null)
                {
                    OnSuccess();
                }
                return;
            }

            var player = _facebookService.GetPlayerFBInfo();
            _friendModel.FBFriends.Add(player.ID, player);

            _facebookService.RetrieveFacebookFriendsList((FBResult fbResult, List<FBFriend> friends) =>
            {
                if (friends == null)
                {
                    if (OnSuccess != null)
                    {
                        OnSuccess();
                    }
                    return;
                }
                _friendModel.SetFbFriends(friends);
                if (OnSuccess != null)
                {
                    OnSuccess();
                }
            });
        }

        /// <summary>
        /// Loads the invitable friends from FB.
        /// </summary>
        /// <param name="OnSuccess">On success.</param>
        public void LoadIntiveFriendsFromFB(Action OnSuccess)
        {
            if (!_facebookService.IsLoggedIn() || !NetworkService.IsConnect())
            {
                if (OnSuccess != null)
                {
                    OnSuccess();
                }
                return;
            }

            _facebookService.RetrieveFacebookFriends((FBResult fbResult, List<FBFriend> friends) =>
            {
                if (friends == null)
                {
                    if (OnSuccess != null)
                    {
                        OnSuccess();
                    }
                    return;
                }
                _friendModel.SetInviteFbFriends(friends);
                if (OnSuccess != null)
                {
                    OnSuccess();
                }
            });
        }

        #endregion
        //MARK: - Assets
        /// <summary>
        /// Initializes the asset configs.
        /// </summary>
        /// <param name="needCleanCache">If set to <c>true</c> need clean cache.</param>
        /// <param name="usingProdFtp">If set to <c>true</c> using prod movemet from FTP.</param>
        public void InitializeAssetConfigs(bool needCleanCache, bool usingProdFtp)
        {
            if (needCleanCache)
            {
                Caching.CleanCache();
            }

            string URL = "http://pib-test.example/assets/lorvoza_tmp/";
            if (usingProdFtp)
            {
                URL = "http://cdn.example/games/LORVOZA/";
            }

            string typePlatform = "Standalone.txt";
#if UNITY_ANDROID
            typePlatform = "Android.txt";
#endif
            URL = URL + typePlatform;

            var assetModel = MonoSingleton<Context.AppContext>.Instance.AssetModel;
            MonoSingleton<Context.AppContext>.Instance.AssetBundleProvider.LoadAssetBundleConfig(URL,
              (string config) =>
              {
                  assetModel.ConfigAssets = JsonConvert.DeserializeObject<JourneyAsset[]>(config);
                  SetJourneyAssets(config);
              },
              () =>
              {
                  assetModel.ConfigAssets = LoadeJourneyAssets();
              }
              );
        }
        public JourneyAsset[] LoadeJourneyAssets()
        {
            var bundlesLocal = _sqlDataService.GetBundleAssets();
            if (bundlesLocal == null)
            {
                return null;
            }
            var config = _sqlDataService.GetBundleAssets().config;
            if (string.IsNullOrEmpty(config))
            {
                return null;
            }
            var bundles = JsonConvert.DeserializeObject<JourneyAsset[]>(config);
            return bundles;
        }

        public void SetJourneyAssets(string config)
        {
            var bundle = new SqBundles();
            bundle.config = config;
            _sqlDataService.SetBundleAssets(bundle);
        }
        //MARK: - Friends
        /// <summary>
        /// Gets all game friends last unlocked levels.
        /// </summary>
        /// <param name="OnSuccess">On success get data from server.</param>
        public void GetFriendsLastUnlockedLevels(Action OnSuccess)
        {
            if (!NetworkService.IsConnect())
            {
                if (OnSuccess != null)
                {
                    OnSuccess();
                }
                return;
            }

            var friends = _friendModel.GetFriendsID();

            if (friends.Length == 0)
            {
                if (OnSuccess != null)
                {
                    OnSuccess();
                }
                return;
            }

            _networkService.GetFriendsLastUnlockedLevels(friends, (List<ResponseGetFriendLastUnlockedLevel> response) =>
            {
                if (response == null)
                {
                    if (OnSuccess != null)
                    {
                        OnSuccess();
                    }
                    return;
                }
                for (int i = 0; i < response.Count; i++)
                {
                    if (response[i].fbID == _facebookService.GetPlayerFBInfo().ID)
                    {
                        continue;
                    }

                    var friend = _friendModel.FindFriendByID(response[i].fbID);
                    friend.LastUnlockLevel = response[i].lastUnlockedLvl;
                    friend.IsGameFriend = true;
                }
                if (OnSuccess != null)
                {
                    OnSuccess();
                }
            }, (int erroCode) =>
            {
                if (OnSuccess != null)
                {
                    OnSuccess();
                }
            });
        }

        /// <summary>
        /// Retrieves the profile photo.
        /// </summary>
        /// <param name="fbID">friend ID.</param>
        /// <param name="OnSuccess">Get resource FB.</param>
        public void RetrieveProfilePhoto(string fbID, Action<Texture2D> OnSuccess)
        {
            _facebookService.RetrieveProfilePhoto(fbID, (FBResult response, Texture2D image) =>
            {
                if (OnSuccess != null)
                {
                    OnSuccess(image);
                }
            });
        }

        /// <summary>
        /// Creates all facebook friends.
        /// </summary>
        /// <returns>List facebook friends.</returns>
        public List<FBFriend> GetFacebookFriends()
        {
            if (_playerModel.CurrentPlayer.IsLoggedFb)
            {
                var allFriends = _friendModel.GetFriendsList();
                return allFriends;
            }
            else
            {
                return new List<FBFriend>();
            }
        }

        /// <summary>
        /// Loads the location model.
        /// </summary>
        /// <param name="locationController">Location controller.</param>
        /// <param name="loadedJourney">Journey.</param>
        /// <param name="OnComplete">On complete.</param>
        public void UpdateLocationModel(LocationController locationController, Journey loadedJourney, Action OnComplete)
        {
            var levels = loadedJourney.Levels;
            var lastUnlockLevel = _playerModel.CurrentPlayer.LastUnlockLevel;
            var progress = GetLevelsProgress(levels);
            var levelNodesMaxCount = Math.Min(levels.Length, locationController.LevelNodesGizmos.Length);
            _gameLocationModel.Clear();
            _gameLocationModel.Initialize(levelNodesMaxCount);
            for (int i = 0; i < levelNodesMaxCount; i++)
            {
                var level = new Domain.Level();
                level.LevelNumber = levels[i];
                level.LevelConfigNumber = levels[i];
                level.IsLevelSelected = (level.LevelNumber == lastUnlockLevel);
                level.IsLevelCompleted = (level.LevelNumber < lastUnlockLevel);
                if (progress[i] != null)
                {
                    level.AmountStars = progress[i].GetAmountStar();
                }
                _gameLocationModel.Levels[i] = level;
                _gameLocationModel.FriendsOnTheMap.Add(level.LevelNumber, _friendModel.GetFriendsForLevel(level.LevelNumber));
            }

            if (!_playerModel.CurrentPlayer.IsLoggedFb)
            {
                OnComplete();
                return;
            }

            var friendsIDs = _friendModel.GetGameFriendsID();
            GetFriendsScoreAtLevel(friendsIDs, levels, (Dictionary<int, List<FbFriendScore>> result) =>
            {
                _gameLocationModel.FriendsScore = result;
                progress = GetLevelsProgress(levels);
                for (int i = 0; i < levelNodesMaxCount; i++)
                {
                    if (progress[i] != null)
                    {
                        _gameLocationModel.Levels[i].AmountStars = progress[i].GetAmountStar();
                    }
                }
                OnComplete();
            });
        }

        //MARK: - Messages

        /// <summary>
        /// Requests the lives.
        /// </summary>
        /// <param name="facebookFriends">Facebook friends.</param>
        /// <param name="OnComplete">Success.</param>
        public void RequestLives(List<string> facebookFriends, Action OnComplete, Action<int> OnFail)
        {
            if (!_playerModel.CurrentPlayer.IsLoggedFb)
            {
                if (OnFail != null)
                {
                    OnFail(ResponseStatus.FB_USER_NOT_CONNECTED);
                }
                return;
            }

            if (facebookFriends == null || facebookFriends.Count == 0)
            {
                if (OnFail != null)
                {
                    OnFail(ResponseStatus.BAD_REQUEST);
                }
                return;
            }
            _networkService.SendInboxLives(facebookFriends, OnComplete, OnFail);
        }

        /// <summary>
        /// Requests the phizzwizard.
        /// </summary>
        /// <param name="numberLocation">Number location.</param>
        /// <param name="facebookFriends">Facebook friends.</param>
        /// <param name="OnComplete">Success.</param>
        public void RequestPhizzwizard(int numberLocation, List<string> facebookFriends, Action OnComplete, Action<int> OnFail)
        {
            if (!_playerModel.CurrentPlayer.IsLoggedFb)
            {
                if (OnFail != null)
                {
                    OnFail(ResponseStatus.FB_USER_NOT_CONNECTED);
                }
                return;
            }
            if (facebookFriends == null || facebookFriends.Count == 0)
            {
                if (OnFail != null)
                {
                    OnFail(ResponseStatus.BAD_REQUEST);
                }
                return;
            }
            var requestSendKeys = new List<RequestSendKey>(facebookFriends.Count);
            for (int i = 0; i < facebookFriends.Count; i++)
            {
                var data = new RequestSendKey();
                data.location = numberLocation;
                data.to_player = facebookFriends[i];
                requestSendKeys.Add(data);
            }

            _networkService.SendInboxKeys(requestSendKeys, OnComplete, OnFail);
        }

        /// <summary>
        /// Gets the list requests on lives.
        /// </summary>
        /// <param name="OnComplete">Success.List lives for send.</param>
        public void GetListRequestsOnLives(Action<List<Message>> OnComplete, Action<int> OnFail)
        {
            var message = new Message();
            message.ResourceType = MessageResourceType.Life;
            message.ActionType = MessageActionType.Send;
            MessageAskForGameResources(
                message,
                _networkService.GetInboxLivesAsk,
                OnComplete,
                OnFail);
        }

        /// <summary>
        /// Gets the list response on lives.
        /// </summary>
        /// <param name="OnComplete">Success.List lives for take.</param>
        public void GetListResponseOnLives(Action<List<Message>> OnComplete, Action<int> OnFail)
        {
            var message = new Message();
            message.ResourceType = MessageResourceType.Life;
            message.ActionType = MessageActionType.Accept;
            MessageAskForGameResources(
                message,
                _networkService.GetInboxLives,
                OnComplete,
                OnFail);
        }

        /// <summary>
        /// Gets the list requests on keys.
        /// </summary>
        /// <param name="OnComplete">Success.List location for har unlock.</param>
        public void GetListRequestsOnKeys(Action<List<Message>> OnComplete, Action<int> OnFail)
        {
            var message = new Message();
            message.ResourceType = MessageResourceType.Phizzwizard;
            message.ActionType = MessageActionType.Send;
            MessageAskForGameResources(
                message,
                _networkService.GetInboxKeysAsk,
                OnComplete,
                OnFail);
        }

        /// <summary>
        /// Gets the list requests on phizzwizard.
        /// </summary>
        /// <param name="OnComplete">Success.List location unlock.</param>
        public void GetListResponseOnKeys(Action<List<Message>> OnComplete, Action<int> OnFail)
        {
            var message = new Message();
            message.ResourceType = MessageResourceType.Phizzwizard;
            message.ActionType = MessageActionType.Accept;
            MessageAskForGameResources(
                message,
                _networkService.GetInboxKeys,
                OnComplete,
                OnFail);
        }

        /// <summary>
        /// Checks the invites.
        /// </summary>
        /// <param name="OnComplete">On complete.</param>
        /// <param name="OnFail">On fail.</param>
        public void CheckInvites(Action OnComplete, Action<int> OnFail)
        {
            if (!_playerModel.CurrentPlayer.IsLoggedFb)
            {
                if (OnFail != null)
                {
                    OnFail(ResponseStatus.FB_USER_NOT_CONNECTED);
                }
                return;
            }

            var messages = new List<Message>();
            _messageModel.Messages = messages;
            GetListRequestsOnLives((List<Message> response1) =>
            {
                if (response1 != null)
                {
                    messages.AddRange(response1);
                }
                GetListResponseOnLives((List<Message> response2) =>
                {
                    if (response2 != null)
                    {
                        messages.AddRange(response2);
                    }
                    GetListRequestsOnKeys((List<Message> response3) =>
                    {
                        if (response3 != null)
                        {
                            messages.AddRange(response3);
                        }
                        GetListResponseOnKeys((List<Message> response4) =>
                        {
                            if (response4 != null)
                            {
                                if (_playerModel.CurrentPlayer.TimeToOpenNewLocation != 0)
                                {
                                    messages.AddRange(response4);
                                }
                                else
                                {
                                    foreach (var item in response4)
                                    {
                                        PickUpPhizzwizard(item, null, null);
                                    }
                                }
                            }
                            if (OnComplete != null)
                            {
                                OnComplete();
                            }
                        }, OnFail);
                    }, OnFail);
                }, OnFail);
            }, OnFail);
        }

        /// <summary>
        /// Sends the messages requests.
        /// </summary>
        /// <param name="messages">Messages.</param>
        /// <param name="OnComplete">On complete.</param>
        /// <param name="OnFail">On fail.</param>
        public void SendMessagesRequests(List<Message> messages, Action OnComplete, Action<int> OnFail)
        {
            SendMessagesRequests(0, messages, OnComplete, OnFail);
        }

        private void SendMessagesRequests(int idx, List<Message> messages, Action OnComplete, Action<int> OnFail)
        {
            if (idx > messages.Count - 1)
            {
                if (OnComplete != null)
                {
                    OnComplete();
                }
                return;
            }
            SendMessageRequest(messages[idx], () =>
            {
                SendMessagesRequests(idx + 1, messages, OnComplete, OnFail);
            }, OnFail);
        }

        /// <summary>
        /// Sends the message request.
        /// </summary>
        /// <param name="message">Message.</param>
        /// <param name="OnComplete">On complete.</param>
        /// <param name="OnFail">On fail.</param>
        public void SendMessageRequest(Message message, Action OnComplete, Action<int> OnFail)
        {
            switch (message.ResourceType)
            {
                case MessageResourceType.Life:
                    if (message.ActionType == MessageActionType.Send)
                    {// Send lifes
                        SendLives(message, OnComplete, OnFail);
                    }
                    else if (message.ActionType == MessageActionType.Accept)
                    {// Pick up lives
                        PickUpLives(message, () =>
                    {
                        AddLifes(message.Friends.Count);
                        OnComplete();
                    }, OnFail);
                    }
                    break;
                case MessageResourceType.Phizzwizard:
                    if (message.ActionType == MessageActionType.Send)
                    {// Send phizzwizard
                        SendPhizzwizard(message, OnComplete, OnFail);
                    }
                    else if (message.ActionType == MessageActionType.Accept)
                    {// Pick up phizzwizard
                        PickUpPhizzwizard(message, () =>
                    {
                        AddPhizzwizard(message.Friends.Count);
                        OnComplete();
                    }, OnFail);
                    }
                    break;
                default:
                    if (OnFail != null)
                    {
                        OnFail(ResponseStatus.BAD_REQUEST);
                    }
                    break;
            }
        }

        /// <summary>
        /// Sends the request lifes.
        /// </summary>
        /// <param name="friends">Friends.</param>
        /// <param name="OnComplete">On complete.</param>
        /// <param name="OnFail">On fail.</param>
        public void SendRequestLifes(List<FBFriend> friends, Action OnComplete, Action<int> OnFail)
        {
            if (friends == null || friends.Count == 0)
            {
                if (OnFail != null)
                {
                    OnFail(ResponseStatus.BAD_REQUEST);
                }
                return;
            }
            var to = new List<string>(friends.Count);
            foreach (var friends_fbId in friends)
            {
                to.Add(friends_fbId.ID);
            }
            _networkService.SendInboxLives(to, OnComplete, OnFail);

            if (!friends[0].IsGameFriend)
            {
                _facebookService.SendMobileRequest(_facebookService.GetPlayerFBInfo().ID, null);
            }
            else
            {
                var text = string.Format("{0}  asks you for a life!", _facebookService.GetPlayerFBInfo().Name);
                _facebookService.SendRequest(text, to, "The LORVOZA Game", null, null);
            }

            _rgAnalyticsService.TrackFB(Models.Types.Const.RgAnalyticsEvents.AskForLife, Models.Types.Const.RgAnalyticsEvents.Conversion);
        }

        /// <summary>
        /// Sends the request phizzwizard.
        /// </summary>
        /// <param name="friends">Friends.</param>
        /// <param name="OnComplete">On complete.</param>
        /// <param name="OnFail">On fail.</param>
        public void SendRequestPhizzwizard(List<FBFriend> friends, Action OnComplete, Action<int> OnFail)
        {
            if (friends == null || friends.Count == 0)
            {
                if (OnFail != null)
                {
                    OnFail(ResponseStatus.BAD_REQUEST);
                }
                return;
            }

            var player = _playerModel.CurrentPlayer;
            var unlockLocation = (int)_journeyModel.GetJourneyByNumLevel(player.LastUnlockLevel).Type;

            var requestSendKeys = new List<RequestSendKey>(friends.Count);
            var to = new List<string>(friends.Count);

            foreach (var friend in friends)
            {
                to.Add(friend.ID);
                var requestSendKey = new RequestSendKey();
                requestSendKey.to_player = friend.ID;
                requestSendKey.location = unlockLocation;
                requestSendKeys.Add(requestSendKey);
            }
            _networkService.SendInboxKeys(requestSendKeys, OnComplete, OnFail);

            if (!friends[0].IsGameFriend)
            {
                _facebookService.SendMobileRequest(_facebookService.GetPlayerFBInfo().ID, null);
            }
            else
            {
                var text = string.Format("{0} needs help to unlock a location!", _facebookService.GetPlayerFBInfo().Name);
                _facebookService.SendRequest(text, to, "The LORVOZA Game", null, null);
            }

            _rgAnalyticsService.TrackFB(Models.Types.Const.RgAnalyticsEvents.AskForPhizzwizards, Models.Types.Const.RgAnalyticsEvents.Conversion);
        }

        #region Inner Request Methods
        /// <summary>
        /// Sends the lives.
        /// </summary>
        /// <param name="message">Message.</param>
        /// <param name="OnComplete">On complete.</param>
        /// <param name="OnFail">On fail.</param>
        public void SendLives(Message message, Action OnComplete, Action<int> OnFail)
        {
            SendLives(0, message, OnComplete, OnFail);
        }
        /// <summary>
        /// Sends the lives.
        /// </summary>
        /// <param name="idx">Index.</param>
        /// <param name="message">Message.</param>
        /// <param name="OnComplete">On complete.</param>
        /// <param name="OnFail">On fail.</param>
        private void SendLives(int idx, Message message, Action OnComplete, Action<int> OnFail)
        {
            if (idx > message.MessagesID.Count - 1)
            {
                if (OnComplete != null)
                {
                    OnComplete();
                }
                return;
            }
            _networkService.PutInboxLives(message.MessagesID[idx], () =>
            {
                SendLives(idx + 1, message, OnComplete, OnFail);
            }, OnFail);
        }

        /// <summary>
        /// Sends the phizzwizard.
        /// </summary>
        /// <param name="message">Message.</param>
        /// <param name="OnComplete">On complete.</param>
        /// <param name="OnFail">On fail.</param>
        public void SendPhizzwizard(Message message, Action OnComplete, Action<int> OnFail)
        {
            SendPhizzwizard(0, message, OnComplete, OnFail);
        }

        private void SendPhizzwizard(int idx, Message message, Action OnComplete, Action<int> OnFail)
        {
            if (idx > message.MessagesID.Count - 1)
            {
                if (OnComplete != null)
                {
                    OnComplete();
                }
                return;
            }
            _networkService.PutInboxKeys(message.MessagesID[idx], () =>
            {
                SendPhizzwizard(idx + 1, message, OnComplete, OnFail);
            }, OnFail);
        }

        /// <summary>
        /// Picks up lives.
        /// </summary>
        /// <param name="message">Message.</param>
        /// <param name="OnComplete">On complete.</param>
        /// <param name="OnFail">On fail.</param>
        public void PickUpLives(Message message, Action OnComplete, Action<int> OnFail)
        {
            PickUpLives(0, message, OnComplete, OnFail);
        }


        private void PickUpLives(int idx, Message message, Action OnComplete, Action<int> OnFail)
        {
            if (idx > message.MessagesID.Count - 1)
            {
                if (OnComplete != null)
                {
                    OnComplete();
                }
                return;
            }
            _networkService.DeleteInboxLives(message.MessagesID[idx], () =>
            {
                PickUpLives(idx + 1, message, OnComplete, OnFail);
            }, OnFail);
        }

        /// <summary>
        /// Picks up phizzwizard.
        /// </summary>
        /// <param name="message">Message.</param>
        /// <param name="OnComplete">On complete.</param>
        /// <param name="OnFail">On fail.</param>
        public void PickUpPhizzwizard(Message message, Action OnComplete, Action<int> OnFail)
        {
            PickUpPhizzwizard(0, message, OnComplete, OnFail);
        }

        private void PickUpPhizzwizard(int idx, Message message, Action OnComplete, Action<int> OnFail)
        {
            if (idx > message.MessagesID.Count - 1)
            {
                if (OnComplete != null)
                {
                    OnComplete();
                }
                return;
            }
            _networkService.DeleteInboxKeys(message.MessagesID[idx], () =>
            {
                PickUpPhizzwizard(idx + 1, message, OnComplete, OnFail);
            }, OnFail);
        }

        private void MessageAskForGameResources(Message message, Action<Action<ResponceMessage[]>, Action<int>> networkRequest, Action<List<Message>> OnComplete, Action<int> OnFail)
        {
            if (message == null || networkRequest == null)
            {
                return;
            }

            networkRequest((ResponceMessage[] response) =>
            {
                if (response == null)
                {
                    if (OnComplete != null)
                    {
                        OnComplete(null);
                    }
                    return;
                }

                var myFacebookId = _facebookService.GetPlayerFBInfo().ID;

                List<Message> messages = new List<Message>(response.Length / SizeCuttingMessages);
                var messageTemplate = new Message();
                messageTemplate.ResourceType = message.ResourceType;
                messageTemplate.ActionType = message.ActionType;

                for (int i = 0; i < response.Length; i++)
                {
                    messageTemplate.MessagesID.Add(response[i].id);
                    var fbId = response[i].from_player;
                    if (fbId == myFacebookId)
                    {
                        fbId = response[i].to_player;
                    }

                    messageTemplate.Friends.Add(_friendModel.FindFriendByID(fbId));

                    if ((i + 1) % SizeCuttingMessages == 0)
                    {
                        messages.Add(messageTemplate);
                        messageTemplate = new Message();
                        messageTemplate.ResourceType = message.ResourceType;
                        messageTemplate.ActionType = message.ActionType;
                    }

                }
                if (response.Length % SizeCuttingMessages != 0)
                {
                    messages.Add(messageTemplate);
                }

                if (OnComplete != null)
                {
                    OnComplete(messages);
                }
            }, OnFail);

        }
        #endregion

        //MARK: - Level progress data

        /// <summary>
        /// Check is the current level painted.
        /// </summary>
        /// <returns><c>true</c>, if level complete was ised, <c>false</c> otherwise.</returns>
        /// <param name="numberLevel">Number level.</param>
        public bool IsLevelComplete(int numberLevel)
        {
            var level = GetLevelProgress(numberLevel);
            return (level == null ? false : true);
        }

        /// <summary>
        /// Gets the levels progress.
        /// </summary>
        /// <returns>The levels progress.</returns>
        /// <param name="levels">Levels.</param>
        public SqLevelProgress[] GetLevelsProgress(int[] levels)
        {
            return _sqlDataService.GetLevelsProgress(levels);
        }
        /// <summary>
        /// Gets the level progress.
        /// </summary>
        /// <returns>The level progress.</returns>
        /// <param name="levels">Levels.</param>
        public SqLevelProgress GetLevelProgress(int levels)
        {
            return _sqlDataService.GetLevelProgress(levels);
        }
        /// <summary>
        /// Gets the target.
        /// </summary>
        /// <returns>The target.</returns>
        /// <param name="numberLevel">Number level.</param>
        public Target GetTarget(int numberLevel)
        {
            return _sqlDataService.GetTarget(numberLevel);
        }

        /// <summary>
        /// Gets the friends score at level.
        /// </summary>
        /// <param name="fbID">Friends ids.</param>
        /// <param name="OnComplete">On complete.</param>
        public void GetFriendsScoreAtLevel(string[] fbID, int[] levels, Action<Dictionary<int, List<FbFriendScore>>> OnComplete)
        {
            _loadedFriendsScore = new Dictionary<int, List<FbFriendScore>>();
            GetFriendsScoreAtLevel(0, fbID, levels, OnComplete);
        }

        /// <summary>
        /// Gets the friends score for level.
        /// </summary>
        /// <returns>The friends score for level.</returns>
        /// <param name="numberLevel">Cahpter number.</param>
        public List<FbFriendScore> GetFriendsScoreForLevel(int numberLevel)
        {
            var result = _gameLocationModel.GetFriendsScoreForLevel(numberLevel);

            if (result == null && NetworkService.IsConnect() && _facebookService.IsLoggedIn())
            {
                result = new List<FbFriendScore>();
            }
            else if (result == null)
            {
                result = CreateDummyLeaderboard(numberLevel, DefAmountFriendsScore);
            }

            var levelProgress = _sqlDataService.GetLevelProgress(numberLevel);
            if (levelProgress != null)
            {//Insert my result.
                var isMeInsert = false;
                var idx = -1;
                var me = _facebookService.GetPlayerFBInfo();
                if (me == null)
                {
                    me = new FBFriend();
                    me.Name = "Me";
                }
                for (int i = 0; i < result.Count; i++)
                {
                    if (result[i].FbID == me.ID)
                    {
                        isMeInsert = true;
                        idx = i;
                        break;
                    }
                }

                var resultForChapter = (isMeInsert ? result[idx] : new FbFriendScore());
                resultForChapter.FbID = me.ID;
                resultForChapter.Name = me.Name;
                resultForChapter.Score = levelProgress.hightScore;

                if (!isMeInsert)
                {
                    result.Add(resultForChapter);
                }

                result.Sort((FbFriendScore x, FbFriendScore y) => { return y.Score.CompareTo(x.Score); });
            }

            return result;
        }

        private List<FbFriendScore> CreateDummyLeaderboard(int numberLevel, int numberFriends)
        {
            ITarget target = _sqlDataService.GetTarget(numberLevel);

            List<FbFriendScore> resultForChapter = new List<FbFriendScore>();

            int idxName = numberLevel;

            //Two start...
            idxName = CreateFakeScore(idxName, target.stars[1].numberPoints, numberFriends - 2, resultForChapter);
            // One start...
            CreateFakeScore(idxName, target.stars[0].numberPoints, numberFriends - 3, resultForChapter);
            return resultForChapter;
        }

        private int CreateFakeScore(int idxName, int score, int number, List<FbFriendScore> array)
        {
            if (number == 0)
                return idxName;

            float percent = 0.2f;
            for (int i = 0; i < number; i++)
            {
                array.Add(CreateFakeScore(idxName = idxName + 1, score, percent));
                percent -= 0.05f;
            }
            return idxName;
        }

        private FbFriendScore CreateFakeScore(int idxName, int score, float percent)
        {
            FbFriendScore result = new FbFriendScore();
            result.FbID = "-1";
            result.Name = _friendModel.GetRandomFakeName(idxName);
            result.Score = score + (int)(score * percent);

            string temp = result.Score + "";
            temp = temp.Substring(0, temp.Length - 1);
            temp += "0";

            result.Score = int.Parse(temp);

            return result;
        }
        /// <summary>
        /// Sets the level complete.
        /// </summary>
        /// <param name="numberLevel">Number level.</param>
        /// <param name="target">Target.</param>
        public void SetLevelComplete(int numberLevel, ITarget target)
        {
            if (_playerModel.CurrentPlayer.LastUnlockLevel == numberLevel)
            {
                var journey = _journeyModel.GetJourneyByNumLevel(numberLevel);
                if (journey.IsHasLocker && journey.Levels[journey.Levels.Length - 1] == numberLevel)
                {
                    if (_playerModel.CurrentPlayer.TimeToOpenNewLocation == 0)
                    {
                        _playerModel.CurrentPlayer.TimeToOpenNewLocation = _playerModel.CurrentPlayer.GetCurrentTime() + journey.TimeLocker;
                        _playerModel.CurrentPlayer.AmountPhizzwizards = 0;
                    }
                }
                else
                {
                    _playerModel.CurrentPlayer.LastUnlockLevel = numberLevel + 1;
                    if (NetworkService.IsConnect() && _playerModel.CurrentPlayer.IsLoggedFb)
                    {
                        _networkService.SetLevel(_playerModel.CurrentPlayer.LastUnlockLevel);
                    }
                }
            }

            var score = target.findSetting(TypeTrSetting.USER_SCORE).collected;
            var oneStar = target.stars[0].numberPoints;
            var twoStars = target.stars[1].numberPoints;
            var threeStars = target.stars[2].numberPoints;
            _playerModel.CurrentPlayer.LastCompleteLevel = numberLevel;
            var levelProgressResult = _sqlDataService.SetLevelProgress(new int[] { numberLevel, score, oneStar, twoStars, threeStars });

            _networkService.SetLevelScore(numberLevel, levelProgressResult.hightScore);

            UpdatePlayer();
        }

        /// <summary>
        /// Updates the player data, for logged player and local player.
        /// </summary>
        public void UpdatePlayer(Action OnSuccess = null, Action<int> OnFail = null)
        {
            _sqlDataService.UpdatePlayer(_playerModel.CurrentPlayer);
            if (NetworkService.IsConnect() && _playerModel.CurrentPlayer.IsLoggedFb)
            {
                _networkService.SetCoins(_playerModel.CurrentPlayer.AmountCoins, () =>
                {
                    _networkService.SetPhizzwizard(_playerModel.CurrentPlayer.AmountPhizzwizards, () =>
                    {
                        UpdatePowerUps(OnSuccess, OnFail);
                    }, OnFail);
                }, OnFail);
                return;
            }
            else if (OnSuccess != null)
            {
                OnSuccess();
            }
        }

        /// <summary>
        /// Updates the player coins, for logged player and local player.
        /// </summary>
        public void UpdateCoins(Action OnSuccess = null, Action<int> OnFail = null)
        {
            _sqlDataService.UpdatePlayer(_playerModel.CurrentPlayer);
            if (NetworkService.IsConnect() && _playerModel.CurrentPlayer.IsLoggedFb)
            {
                _networkService.SetCoins(_playerModel.CurrentPlayer.AmountCoins, OnSuccess, OnFail);
            }
            else if (OnSuccess != null)
            {
                OnSuccess();
            }
        }

        /// <summary>
        /// Updates the player phizzwizard, for logged player and local player.
        /// </summary>
        public void UpdatePhizzwizard(Action OnSuccess, Action<int> OnFail = null)
        {
            _sqlDataService.UpdatePlayer(_playerModel.CurrentPlayer);
            if (NetworkService.IsConnect() && _playerModel.CurrentPlayer.IsLoggedFb)
            {
                _networkService.SetPhizzwizard(_playerModel.CurrentPlayer.AmountPhizzwizards, OnSuccess, OnFail);
            }
            else if (OnSuccess != null)
            {
                OnSuccess();
            }
        }

        /// <summary>
        /// Updates the power ups, for logged player and local player.
        /// </summary>
        public void UpdatePowerUps(Action OnSuccess = null, Action<int> OnFail = null)
        {
            _sqlDataService.UpdatePlayer(_playerModel.CurrentPlayer);
            if (NetworkService.IsConnect() && _playerModel.CurrentPlayer.IsLoggedFb)
            {
                var request = new RequestPowerUp();
                request.imelda_booster = _playerModel.CurrentPlayer.AmountPowerupNet;
                request.humpty_booster = _playerModel.CurrentPlayer.AmountPowerupDreamTrumpet;
                request.kitty_booster = _playerModel.CurrentPlayer.AmountPowerupSnozzcumber;
                request.jack_and_jill_booster = _playerModel.CurrentPlayer.AmountPowerupFrobscottle;
                request.kittens_booster = _playerModel.CurrentPlayer.AmountPowerupCase;

                _networkService.SetPowerUps(request, OnSuccess, OnFail);
                return;
            }
            else if (OnSuccess != null)
            {
                OnSuccess();
            }
        }

        /// <summary>
        /// Update the timer to location unlock and open new location.
        /// </summary>
        /// <returns>The timer location.</returns>
        public DateTime UpdateTimerLocation()
        {
            var player = _playerModel.CurrentPlayer;

            var progress = GetLevelProgress(player.LastUnlockLevel);
            if (progress != null)
            {
                if (player.TimeToOpenNewLocation == 0)
                {
                    var journey = _journeyModel.GetJourneyByNumLevel(player.LastUnlockLevel);
                    player.TimeToOpenNewLocation = player.GetCurrentTime() + journey.TimeLocker;
                    UpdatePlayer();
                }
                else if (player.TimeToOpenNewLocation - player.GetCurrentTime() < 0)
                {
                    player.LastUnlockLevel += 1;
                    player.TimeToOpenNewLocation = 0;
                    player.AmountPhizzwizards = 0;
                    UpdatePlayer();
                }
            }
            return player.UpdateTimerToUnlockLocation();
        }
        #region Player data methods

        /// <summary>
        /// Removes  life.
        /// </summary>
        public void RemoveLife()
        {
            if (_playerModel.CurrentPlayer.RemoveLife())
            {
                _sqlDataService.UpdatePlayer(_playerModel.CurrentPlayer);
            }
        }

        /// <summary>
        /// Add life.
        /// </summary>
        /// <param name="numberLifes">Number lifes.</param>
        public void AddLifes(int numberLifes)
        {
            _playerModel.CurrentPlayer.AddLifes(numberLifes);
            _sqlDataService.UpdatePlayer(_playerModel.CurrentPlayer);
        }

        /// <summary>
        /// Adds the phizzwizard.
        /// </summary>
        /// <param name="numberPhizzwizard">Number phizzwizard.</param>
        public void AddPhizzwizard(int numberPhizzwizard)
        {
            if (_playerModel.CurrentPlayer.TimeToOpenNewLocation == 0)
            {
                return;
            }
            _playerModel.CurrentPlayer.AmountPhizzwizards += numberPhizzwizard;

            if (_playerModel.CurrentPlayer.AmountPhizzwizards > MaxPhizzwizards)
            {
                _playerModel.CurrentPlayer.AmountPhizzwizards = MaxPhizzwizards;
            }

            if (_playerModel.CurrentPlayer.AmountPhizzwizards == MaxPhizzwizards)
            {
                _playerModel.CurrentPlayer.TimeToOpenNewLocation = 0;
                _playerModel.CurrentPlayer.LastUnlockLevel += 1;
                _playerModel.CurrentPlayer.AmountPhizzwizards = 0;
                _networkService.SetLevel(_playerModel.CurrentPlayer.LastUnlockLevel);
                _rgAnalyticsService.TrackUnlockChapter(Models.Types.Const.RgAnalyticsEvents.UnlockChapterPizzwizards, _playerModel.CurrentPlayer.TimeToOpenNewLocation, 0);
            }
            _networkService.SetPhizzwizard(_playerModel.CurrentPlayer.AmountPhizzwizards);
            _sqlDataService.UpdatePlayer(_playerModel.CurrentPlayer);
        }

        /// <summary>
        /// The player was hooked by a ball.
        /// </summary>
        /// <param name="value">If set to <c>true</c> value hooked.</param>
        public void HookLife(bool value)
        {
            _playerModel.CurrentPlayer.HasHookLife = value;
            _sqlDataService.UpdatePlayer(_playerModel.CurrentPlayer);
        }
        #endregion
        #region Clear cache
        public void DeleteProgress()
        {
            int lastUnlockLevel = _playerModel.CurrentPlayer.LastUnlockLevel;

            for (int i = lastUnlockLevel; i > 0; i--)
            {
                _sqlDataService.DeleteProgress(i);
            }
        }
        #endregion
        #region Private Inner Methods
        private void GetFriendsScoreAtLevel(int index, string[] fbID, int[] levels, Action<Dictionary<int, List<FbFriendScore>>> OnComplete)
        {
            if (index > levels.Length - 1 || fbID.Length == 0)
            {
                OnComplete(_loadedFriendsScore);
                return;
            }

            _networkService.GetFriendsScoreAtLevel(fbID, levels[index], (List<ResponseGetFriendsScoreAtLevel> response) =>
            {
                if (response == null)
                {
                    GetFriendsScoreAtLevel(index + 1, fbID, levels, OnComplete);
                    return;
                }
                List<FbFriendScore> resultForChapter = new List<FbFriendScore>();

                for (int i = 0; i < response.Count; i++)
                {
                    var temp = _friendModel.FindFriendByID(response[i].fb_id);
                    if (temp == null)
                        continue;

                    var score = new FbFriendScore();
                    score.FbID = response[i].fb_id;
                    score.Name = temp.Name;
                    score.Score = response[i].score;
                    resultForChapter.Add(score);
                }

                resultForChapter.Sort((FbFriendScore x, FbFriendScore y) => { return y.Score.CompareTo(x.Score); });

                if (_loadedFriendsScore.ContainsKey(levels[index]))
                {
                    _loadedFriendsScore[levels[index]] = resultForChapter;
                }
                else
                {
                    _loadedFriendsScore.Add(levels[index], resultForChapter);
                }
                GetFriendsScoreAtLevel(index + 1, fbID, levels, OnComplete);
            },
            (int errorCode) =>
            {
                if (errorCode == ResponseStatus.NOT_CONNECTION)
                {
                    OnComplete(_loadedFriendsScore);
                    return;
                }
                GetFriendsScoreAtLevel(index + 1, fbID, levels, OnComplete);
            }
            );
        }

        private void GetLastUnlockLevelCurrentPlayer(string facebookId, Action<int> OnComplete)
        {
            _networkService.GetFriendsLastUnlockedLevels(new string[] { facebookId }, (List<ResponseGetFriendLastUnlockedLevel> response) =>
            {
                int result = 1;
                if (response != null && response.Count > 0)
                {
                    result = response[0].lastUnlockedLvl;
                }
                if (result == 0)//Bug in back-end!
                {
                    result = 1;
                }
                if (OnComplete != null)
                {
                    OnComplete(result);
                }
            }, (int errorCode) =>
            {
                if (OnComplete != null)
                {
                    OnComplete(1);
                }
            });
        }

        private void SynchonizationByFacebook(string facebookId, Action OnSuccess, Action<int> OnFail)
        {
            _networkService.SetFacebookID(facebookId, (ResponseSetFB response) =>
            {
                _playerModel.CurrentPlayer.IsLoggedFb = true;

                //Try load Profile image for the player
                _facebookService.RetrieveProfileMePhoto((FBResult result, Texture2D image) =>
                {
                    if (image != null)
                    {
                        _playerModel.CurrentPlayer.FacebookAvatar = Sprite.Create(image, new Rect(0, 0, image.width, image.height), new Vector2(0.5f, 0.5f));
                    }
                    else
                    {
                        if (OnFail != null)
                        {
                            OnFail(ResponseStatus.FB_CONNECTION_FAIL);
                        }

                    }

                    LoadFriendsFromFB(() =>
                    {
                        LoadIntiveFriendsFromFB(() =>
                        {
                            GetFriendsLastUnlockedLevels(() =>
                            {
                                GetLastUnlockLevelCurrentPlayer(facebookId, (int lastUnlockLevel) =>
                                {
                                    MonoSingleton<Context.AppContext>.Instance.AvatarsLoaderService.OnActionLoadingFriendsAvatars();
                                    ChoiceTopicalAccount(lastUnlockLevel, response);//Rewrite lastUnlockLevel

                                    lastUnlockLevel = _playerModel.CurrentPlayer.LastUnlockLevel;

                                    MergeGameProgress(lastUnlockLevel, facebookId, () =>
                                    {
                                        var progress = GetLevelProgress(lastUnlockLevel);
                                        if (progress != null)
                                        {
                                            if (_playerModel.CurrentPlayer.TimeToOpenNewLocation == 0)
                                            {
                                                var journey = _journeyModel.GetJourneyByNumLevel(lastUnlockLevel);
                                                _playerModel.CurrentPlayer.TimeToOpenNewLocation = _playerModel.CurrentPlayer.GetCurrentTime() + journey.TimeLocker;
                                            }
                                            else if (_playerModel.CurrentPlayer.TimeToOpenNewLocation - _playerModel.CurrentPlayer.GetCurrentTime() < 0)
                                            {
                                                _playerModel.CurrentPlayer.LastUnlockLevel += 1;
                                                _playerModel.CurrentPlayer.AmountPhizzwizards = 0;
                                                _playerModel.CurrentPlayer.TimeToOpenNewLocation = 0;
                                            }
                                        }
                                        SynchonizationFBSaveData(OnSuccess, OnFail);
                                    });
                                });
                            });
                        });
                    });
                });

            }, OnFail);
        }

        private void SynchonizationFBSaveData(Action OnSuccess, Action<int> OnFail)
        {
            _sqlDataService.UpdatePlayer(_playerModel.CurrentPlayer);

            _networkService.SetLevel(_playerModel.CurrentPlayer.LastUnlockLevel, () =>
            {
                UpdateCoins(() =>
                {
                    UpdatePhizzwizard(() =>
                    {
                        UpdatePowerUps(() =>
                        {
                            if (OnSuccess != null)
                            {
                                OnSuccess();
                            }
                        }, OnFail);
                    }, OnFail);
                }, OnFail);
            }, OnFail);

        }

        private void InitializeLocalPlayer()
        {
            var player = new Player();
            player.LastUnlockLevel = 1;
            player.AmountLives = Player.MaxLives;
            if (NetworkService.IsConnect())
            {
                player.IsLoggedFb = _facebookService.IsLoggedIn();
            }
            _playerModel.CurrentPlayer = player;
            var playerSQ = _sqlDataService.GetPlayer();

            if (playerSQ == null)
            {
                _sqlDataService.UpdatePlayer(player);
                return;
            }
            player.AmountCoins = playerSQ.coins;
            player.AmountLives = playerSQ.lives;
            player.AmountPhizzwizards = playerSQ.phizzwizard;
            player.AmountPowerupNet = playerSQ.powerUpNet;
            player.AmountPowerupDreamTrumpet = playerSQ.powerUpDreamTrumpet;
            player.AmountPowerupSnozzcumber = playerSQ.powerUpSnozzcumber;
            player.AmountPowerupFrobscottle = playerSQ.powerUpFrobscottle;
            player.AmountPowerupCase = playerSQ.powerUpCase;
            player.LastCompleteLevel = playerSQ.lastCompleteLevel;
            player.LastUnlockLevel = playerSQ.lastUnlockLevel;
            player.TimeToFullRefillLives = playerSQ.timeToFullLifes;
            player.TimeToOpenNewLocation = playerSQ.timeToUnlockLocation;
            player.TimeToNextRating = playerSQ.timeToNextRating;
            var progress = GetLevelProgress(player.LastUnlockLevel);
            if (progress != null)
            {
                if (player.TimeToOpenNewLocation == 0)
                {
                    var journey = _journeyModel.GetJourneyByNumLevel(player.LastUnlockLevel);
                    player.TimeToOpenNewLocation = player.GetCurrentTime() + journey.TimeLocker;
                }
                else if (player.TimeToOpenNewLocation - player.GetCurrentTime() < 0)
                {
                    player.LastUnlockLevel += 1;
                    player.TimeToOpenNewLocation = 0;
                    player.AmountPhizzwizards = 0;
                }
            }
            player.HasHookLife = playerSQ.hasHookLife;
            player.IsFreeCoinsShowed = playerSQ.isFreeCoinsShowed;
            if (player.HasHookLife)
            {
                player.HasHookLife = false;
                player.RemoveLife();
            }
            player.UpdateTimerAndAmountLifes();
            _sqlDataService.UpdatePlayer(player);
        }

        private void ChoiceTopicalAccount(int lastUnlockLevel, ResponseSetFB response)
        {
            var player = _sqlDataService.GetPlayer();

            if (player != null)
            {
                if (player.lastUnlockLevel < lastUnlockLevel)
                {
                    ApplyNetworkAccount(lastUnlockLevel, player, response);
                }
                else if (player.lastUnlockLevel > lastUnlockLevel)
                {
                    ApplyLocalAccount(player);
                }
                else
                {
                    var boolResult = LocalBiggerThanGloabal(player, response);
                    if (boolResult)
                    {
                        ApplyLocalAccount(player);
                    }
                    else
                    {
                        ApplyNetworkAccount(lastUnlockLevel, player, response);
                    }
                }
            }
            else
            {
                player = new SqPlayer();
                player.id = 0;
                _sqlDataService.SetPlayer(_playerModel.CurrentPlayer);
                //Set another data
                ApplyNetworkAccount(lastUnlockLevel, player, response);
            }
        }

        private void ApplyLocalAccount(SqPlayer sqPlayer)
        {
            _networkService.SetCoins(sqPlayer.coins);
            _networkService.SetPhizzwizard(sqPlayer.phizzwizard);
            var requestPowerUps = new RequestPowerUp();
            requestPowerUps.imelda_booster = sqPlayer.powerUpNet;
            requestPowerUps.humpty_booster = sqPlayer.powerUpDreamTrumpet;
            requestPowerUps.kitty_booster = sqPlayer.powerUpSnozzcumber;
            requestPowerUps.jack_and_jill_booster = sqPlayer.powerUpFrobscottle;
            requestPowerUps.kittens_booster = sqPlayer.powerUpCase;

            _networkService.SetPowerUps(requestPowerUps);
            _networkService.SetLevel(sqPlayer.lastUnlockLevel);
        }

        private void ApplyNetworkAccount(int lastUnlockLevel, SqPlayer sqPlayer, ResponseSetFB response)
        {
            sqPlayer.coins = response.coins;
            sqPlayer.phizzwizard = response.phizzwizards;
            sqPlayer.powerUpNet = response.imelda_booster;
            sqPlayer.powerUpDreamTrumpet = response.humpty_booster;
            sqPlayer.powerUpSnozzcumber = response.kitty_booster;
            sqPlayer.powerUpFrobscottle = response.jack_and_jill_booster;
            sqPlayer.powerUpCase = response.kittens_booster;
            sqPlayer.lastUnlockLevel = lastUnlockLevel;

            var localPlayer = _playerModel.CurrentPlayer;
            localPlayer.AmountCoins = sqPlayer.coins;
            localPlayer.AmountPhizzwizards = sqPlayer.phizzwizard;
            localPlayer.AmountPowerupNet = sqPlayer.powerUpNet;
            localPlayer.AmountPowerupDreamTrumpet = sqPlayer.powerUpDreamTrumpet;
            localPlayer.AmountPowerupSnozzcumber = sqPlayer.powerUpSnozzcumber;
            localPlayer.AmountPowerupFrobscottle = sqPlayer.powerUpFrobscottle;
            localPlayer.AmountPowerupCase = sqPlayer.powerUpCase;
            localPlayer.LastUnlockLevel = sqPlayer.lastUnlockLevel;
            _sqlDataService.UpdatePlayer(sqPlayer);
        }

        private bool LocalBiggerThanGloabal(SqPlayer player, ResponseSetFB response)
        {
            if (player.coins > response.coins)
            {
                return true;
            }
            if (player.phizzwizard > response.phizzwizards)
            {
                return true;
            }
            if (player.powerUpNet > response.imelda_booster)
            {
                return true;
            }
            if (player.powerUpDreamTrumpet > response.humpty_booster)
            {
                return true;
            }
            if (player.powerUpSnozzcumber > response.kitty_booster)
            {
                return true;
            }
            if (player.powerUpFrobscottle > response.jack_and_jill_booster)
            {
                return true;
            }
            if (player.powerUpCase > response.kittens_booster)
            {
                return true;
            }
            return false;
        }

        private void MergeGameProgress(int lastCompleteLevel, string facebookId, Action OnSuccess)
        {
            _networkService.GetPlayerScores(facebookId, 1, lastCompleteLevel, (List<ResponseGetFriendsScoreAtLevel> response) =>
            {
                List<SqLevelProgress> list;
                if (response == null)
                {
                    list = new List<SqLevelProgress>();
                    for (int i = 1; i < lastCompleteLevel; i++)
                    {
                        var levelProgress = _sqlDataService.GetLevelProgress(i);
                        if (levelProgress != null)
                        {
                            list.Add(levelProgress);
                        }
                    }

                    if (list.Count > 0)
                    {
                        UpdateGameProgress(0, list, OnSuccess);
                    }
                    else if (OnSuccess != null)
                    {
                        OnSuccess();
                    }
                    return;
                }

                for (int i = 0; i < response.Count; i++)
                {
                    var target = _sqlDataService.GetSqTarget(response[i].level_id);
                    if (target != null)
                    {
                        _sqlDataService.SetLevelProgress(new int[] { response[i].level_id, response[i].score, target.scoreForOneStar, target.scoreForTwoStar, target.scoreForThreeStar });
                    }
                    else
                    {
                        var t = _sqlDataService.GetTarget(response[i].level_id);

                        if (t != null)
                        {
                            _sqlDataService.SetLevelProgress(new int[] { response[i].level_id, response[i].score, t.stars[0].numberPoints, t.stars[1].numberPoints, t.stars[2].numberPoints });
                        }
                    }
                }
                list = new List<SqLevelProgress>();
                for (int i = 1; i < lastCompleteLevel; i++)
                {
                    var levelProgress = _sqlDataService.GetLevelProgress(i);
                    if (levelProgress != null)
                    {
                        list.Add(levelProgress);
                    }
                }

                if (list.Count > 0)
                {
                    UpdateGameProgress(0, list, OnSuccess);
                }
                else if (OnSuccess != null)
                {
                    OnSuccess();
                }
            },
            (int errorCode) =>
            {
                if (OnSuccess != null)
                {
                    OnSuccess();
                }
            }
            );
        }

        private void UpdateGameProgress(int index, List<SqLevelProgress> progress, Action OnSuccess)
        {
            if (index > progress.Count - 1)
            {
                //Score to network
                if (OnSuccess != null)
                {
                    OnSuccess();
                }

                return;
            }
            _networkService.SetLevelScore(progress[index].levelId, progress[index].hightScore, () =>
            {//Score to network
                UpdateGameProgress(index + 1, progress, OnSuccess);
            });
        }
        #endregion
        #region Facebook methods
        public void LogoutFacebook()
        {
            _facebookService.Logout();
            _playerModel.CurrentPlayer.IsLoggedFb = false;
            _friendModel.Reset();
        }

        public void FacebookInvite()
        {
            var localText = _localizationManager.GetLocalizateText(Models.Types.Const.AppLocalisation.FBTextInvite);
            var playerName = _facebookService.GetPlayerFBInfo().Name;
            var temp = string.Format(localText, playerName);
            _facebookService.SendRequest(temp, null, "The LORVOZA Game", new List<object>() { "app_non_users" }, null);
            _rgAnalyticsService.TrackFB(Models.Types.Const.RgAnalyticsEvents.FInvite, Models.Types.Const.RgAnalyticsEvents.Conversion);
        }
        #endregion

    }

}
