/*
 * Runs the map screen as an application state. On activation it places the location's character,
 * level nodes, portal nodes and camera from the gizmo transforms held by the LocationController in
 * _tempModel, then shows the map window and any pending popups. Touch swipes scroll the camera. A
 * level node click leads through a target popup to LoadingInGameState, and journey buttons or
 * camera controller callbacks pick a journey and switch to LoadingMapState. Values written to
 * _tempModel before a state switch, chiefly MapStateContext and LevelNumber, decide where the
 * camera starts on the next activation. Setup and Clear attach and detach the same set of
 * handlers, and a coroutine ticking once per second drives the location unlock countdown.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Common.Utils;
using DG.Tweening;
using HedgehogTeam.EasyTouch;
using m3core.v3.impl;
using Modules.App.Domain;
using Modules.App.Models.Types;
using Modules.App.Models.Types.Const;
using Modules.App.Models.Types.Enums;
using Modules.App.Services.Display.Types;
using Modules.App.Services.Network;
using Modules.App.Services.State.Types;
using Modules.Characters.Impl.Friendly;
using Modules.Locations;
using Modules.Mediators.Popups.ResultPurchase;
using Modules.States.Base;
using Modules.States.Map.Cameras;
using Modules.UI.Controls.Map.Nodes;
using Modules.UI.Popups.GetMoreLives;
using Modules.UI.Popups.Information;
using Modules.UI.Popups.LevelTarget;
using Modules.UI.Popups.LocationUnlocked;
using Modules.UI.Popups.Messages;
using Modules.UI.Popups.RateUs;
using Modules.UI.Popups.Shop;
using Modules.UI.Popups.Synchronization;
using Modules.UI.Popups.UnlockLocation;
using Modules.UI.Windows.Map;
using UnityEngine;

namespace Modules.States.Map
{
    /// <summary>
    /// Managers and models such as _uiManager, _tempModel, _playerModel and _dataService are not
    /// declared here, so they come from StateBase. The two serialized fields below are set through
    /// Unity serialization.
    /// </summary>
    public class MapState : StateBase
    {
        /// <summary>
        /// Seconds an information popup stays up before ShowDelayPopUp hides it. Every
        /// auto-dismissed notice in this class passes this value.
        /// </summary>
        private const float DelayToShowPopup = 1f;

        [SerializeField] private FriendlyGiantCharacter _friendlyGiantCharacter;
        [SerializeField] private MapCameraController _cameraController;

        /// <summary>
        /// True between a swipe start and its end. InputManager_Swipe ignores moves while it is
        /// false, so swipe updates that arrive without a start do not scroll the camera.
        /// </summary>
        private bool _isSwipe;

        /// <summary>
        /// Taken from the map window in Setup, rebuilt by SetupMapLevelNodes and set to null in
        /// Clear.
        /// </summary>
        private MapLevelNodesPath _mapLevelNodesPath;

        private MapWindow _mapWindow;

        /// <summary>
        /// Fetched from _uiManager in Setup so the handlers below can show and hide them directly.
        /// </summary>
        private PopupLevelTargetNormal _popupLevelTargetNormal;
        private PopupShop _popupShop;
        private PopupGetMoreLives _popupGetMoreLives;
        private PopupRateUs _popupRateUs;
        private PopupUnlockLocation _popupUnlockLocation;
        private PopupInformation _popupInformation;
        private PopupMessages _popupMessages;
        private PopupLocationUnlocked _popupLocationUnlocked;
        private PopupSynchronization _popupSynchronization;
        
        public override AppStateType StateType
        {
            get { return AppStateType.Map; }
        }

        /// <summary>
        /// Raised once per second by TimerToUnlockLocation with the value UpdateTimerLocation
        /// returns. The last call carries DateTime.MinValue, because the value is raised before the
        /// loop condition checks it again.
        /// </summary>
        public event Action<DateTime> OnUpdateTimer;
        /// <summary>
        /// Raised once when the unlock countdown loop ends; Setup wires it to MapState_UpdateNodes.
        /// </summary>
        public event Action TimerComplete;

        /// <summary>
        /// Caches the popups, map window and node path that the activation code and handlers use,
        /// and subscribes every handler. Each subscription added here needs a matching removal in
        /// Clear; otherwise a second Setup would attach the handler twice and it would run twice
        /// per event.
        /// </summary>
        protected override void Setup()
        {
            TimerComplete += MapState_UpdateNodes;
            OnUpdateTimer += MapState_UpdateTime;

            _inputManager.OnSwipeStart += InputManager_SwipeStart;
            _inputManager.OnSwipe += InputManager_Swipe;
            _inputManager.OnSwipeEnd += InputManager_SwipeEnd;

            _popupLevelTargetNormal = _uiManager.LevelTargetNormalPopup;
            _popupLevelTargetNormal.PlayClicked += PopupLevelTarget_PlayClicked;
            _popupLevelTargetNormal.FacebookClicked += OnLevelFBClicked;

            _popupShop = _uiManager.ShopPopup;
            _popupGetMoreLives = _uiManager.GetMoreLivesPopup;
            _popupRateUs = _uiManager.RateUsPopup;
            _popupUnlockLocation = _uiManager.UnlockLocationPopup;
            _popupMessages = _uiManager.MessagesPopup;
            _popupInformation = _uiManager.InformationPopup;
            _popupLocationUnlocked = _uiManager.LocationUnlockedPopup;
            _popupSynchronization = _uiManager.SynchronizationPopup;
            _popupMessages.SendRequstComplete += PopupMessages_SendrequestComplete;

            _mapWindow = _uiManager.MapWindow;
            _mapWindow.TestLevelsClicked += MapWindow_TestLevelsClicked;
            _mapWindow.LondonClicked += MapWindow_LondonClicked;
            _mapWindow.OrphanageClicked += MapWindow_OrphanageClicked;
            _mapWindow.GiantWorldClicked += MapWindow_GiantWorldClicked;
            _mapWindow.GiantLoreClicked += MapWindow_GiantLoreClicked;
            _mapWindow.LORVOZAHomeClicked += MapWindow_LORVOZAHomeClicked;
            _mapWindow.LORVOZACavernClicked += MapWindow_LORVOZACavernClicked;
            _mapWindow.CopenhagenClicked += MapWindow_CopenhagenClicked;
            _mapWindow.ResourceLivesClicked += MapWindow_ResourceLivesClicked;
            _mapWindow.ResourceCoinsClicked += MapWindow_ResourceCoinsClicked;
            _mapWindow.MailClicked += MapWindow_MailClicked;
            _mapWindow.DreamWorldClicked += MapWindow_DreamWorldClicked;
            _mapWindow.FacebookClicked += OnFBClicked;
            _mapWindow.PlayServiceClicked += MapWindow_PlayServiceClicked;


            // The node path is read from the window, so _mapWindow has to be assigned before this
            // line.
            _mapLevelNodesPath = _mapWindow.MapLevelNodesPath;
            _mapLevelNodesPath.LevelNodeClicked += MapLevelNodesPath_LevelNodeClicked;

            _cameraController.MoveToEnded += CameraController_MoveToEnded;
            // The camera controller invokes these to request the next or previous journey; both
            // handlers may load a new journey through LoadingMapState.
            _cameraController.SetNextLocationCallBack(MapController_MoveToNextLocation);
            _cameraController.SetPrevLocationCallBack(MapController_MoveToPrevLocation);
            _mapWindow.CheatsClicked += MapWindow_CheatsClicked;
        }

        /// <summary>
        /// Detaches everything Setup attached and nulls the cached references, so a later Setup
        /// does not stack duplicate subscriptions.
        /// </summary>
        protected override void Clear()
        {
            TimerComplete -= MapState_UpdateNodes;
            OnUpdateTimer -= MapState_UpdateTime;

            _inputManager.OnSwipeStart -= InputManager_SwipeStart;
            _inputManager.OnSwipe -= InputManager_Swipe;
            _inputManager.OnSwipeEnd -= InputManager_SwipeEnd;

            _popupLevelTargetNormal.PlayClicked -= PopupLevelTarget_PlayClicked;
            _popupLevelTargetNormal.FacebookClicked -= OnLevelFBClicked;
            _popupLevelTargetNormal = null;

            _popupMessages.SendRequstComplete -= PopupMessages_SendrequestComplete;

            _mapLevelNodesPath.LevelNodeClicked -= MapLevelNodesPath_LevelNodeClicked;
            _mapLevelNodesPath = null;

            _mapWindow.CheatsClicked -= MapWindow_CheatsClicked;
            _mapWindow.TestLevelsClicked -= MapWindow_TestLevelsClicked;
            _mapWindow.LondonClicked -= MapWindow_LondonClicked;
            _mapWindow.OrphanageClicked -= MapWindow_OrphanageClicked;
            _mapWindow.GiantWorldClicked -= MapWindow_GiantWorldClicked;
            _mapWindow.GiantLoreClicked -= MapWindow_GiantLoreClicked;
            _mapWindow.LORVOZAHomeClicked -= MapWindow_LORVOZAHomeClicked;
            _mapWindow.LORVOZACavernClicked -= MapWindow_LORVOZACavernClicked;
            _mapWindow.CopenhagenClicked -= MapWindow_CopenhagenClicked;
            _mapWindow.ResourceLivesClicked -= MapWindow_ResourceLivesClicked;
            _mapWindow.ResourceCoinsClicked -= MapWindow_ResourceCoinsClicked;
            _mapWindow.MailClicked -= MapWindow_MailClicked;
            _mapWindow.DreamWorldClicked -= MapWindow_DreamWorldClicked;
            _mapWindow.FacebookClicked -= OnFBClicked;
            _mapWindow.PlayServiceClicked -= MapWindow_PlayServiceClicked;

            _cameraController.MoveToEnded -= CameraController_MoveToEnded;
            // Resets both journey callbacks to null, mirroring the two Set calls in Setup.
            _cameraController.SetNextLocationCallBack(null);
            _cameraController.SetPrevLocationCallBack(null);

            _mapWindow = null;
            _popupShop = null;
            _popupGetMoreLives = null;
            _popupRateUs = null;
            _popupUnlockLocation = null;
            _popupMessages = null;
            _popupLocationUnlocked = null;
            _popupSynchronization = null;
        }

        /// <summary>
        /// The work runs in a coroutine so it can wait one frame between positioning the scene and
        /// showing the UI. fromState is not used.
        /// </summary>
        protected override void Activation(AppStateType fromState)
        {
            StartCoroutine(ActivationWithDelay());
        }

        /// <summary>
        /// Order matters here: the level nodes must exist before SetupMapCamera, which reads the
        /// first, last and last-unlocked nodes from the path.
        /// </summary>
        private IEnumerator ActivationWithDelay()
        {
            _soundManager.PlayMusic(AppSounds.LobbyMusic, true);

            StartTimerToUnlockLocation();

            LocationController locationController = _tempModel.LocationController;
            Transform[] levelNodesGizmos = locationController.LevelNodesGizmos;
            Transform[] portalNodesGizmos = locationController.PortalNodesGizmos;
            Transform[] charactersGizmos = locationController.CharactersGizmos;
            Camera locationCamera = locationController.Camera;
            // Only the x component of the curved-world bend is passed on to the character setup.
            float bend = locationController.CurvedWorldController.GetBend().x;

            SetupMapCharacters(charactersGizmos, locationCamera, bend);
            SetupMapLevelNodes(levelNodesGizmos);
            SetupMapPortalNodes(portalNodesGizmos, _journeyModel.CurrentJourney);
            SetupMapCamera(locationCamera);
            SetupViewPanelsMail();
            UpdateOrientation(_screenManager.OrientationType);


            // Waits one frame, so the window and nodes are shown only after the positions and
            // camera set above are in place.
            yield return null;

            _uiManager.Show(_mapWindow);
            _mapLevelNodesPath.Show();
            // Both popup checks run after the window is shown: first the location-lock popup after
            // a finished game, then the one-time free coins reward. Both can appear in the same
            // visit.
            ViewPopLockLocationAfterGame();
            ViewPopupFreeCoins();
        }

        /// <summary>
        /// Undoes the per-visit view by clearing the resource panels and hiding the node path.
        /// Event subscriptions stay until Clear.
        /// </summary>
        protected override void Deactivation(AppStateType toState)
        {
            ClearView();
            _mapLevelNodesPath.Hide();
        }

        /// <summary>
        /// Only the message count is passed to the window. This is called again after invites are
        /// checked and after a message request completes.
        /// </summary>
        private void SetupViewPanelsMail()
        {
            List<Message> messages = _messageModel.Messages;
            _mapWindow.SetupPanelsMail(messages.Count);
        }
		
        private void ClearView()
        {
            _mapWindow.ClearPanelsResources();
        }

        /// <summary>
        /// The first UpdateTimerLocation result is discarded, then a notification is scheduled. The
        /// per-second coroutine starts only when TimeToOpenNewLocation is non-zero; with 0, no
        /// countdown runs and TimerComplete is not raised during this visit.
        /// </summary>
        private void StartTimerToUnlockLocation()
        {
            _dataService.UpdateTimerLocation();
            SendUnlockNotification();
            if (_playerModel.CurrentPlayer.TimeToOpenNewLocation != 0)
            {
                StartCoroutine(TimerToUnlockLocation());
            }
        }

        /// <summary>
        /// Polls UpdateTimerLocation once per second until it returns DateTime.MinValue. If the
        /// first call already returns MinValue, the loop body never runs, and TimerComplete and the
        /// analytics event fire in the frame the coroutine starts.
        /// </summary>
        private IEnumerator TimerToUnlockLocation()

        {
            DateTime time = _dataService.UpdateTimerLocation();
            while (time != DateTime.MinValue)
            {
                yield return new WaitForSeconds(1f);
                time = _dataService.UpdateTimerLocation();
                if (OnUpdateTimer != null) OnUpdateTimer(time);
            }
            if (TimerComplete != null) TimerComplete();
            _rgAnalyticsService.TrackUnlockChapter(RgAnalyticsEvents.UnlockChapterPizzwizards, 0L, 0);
        }

        /// <summary>
        /// Returns without moving the character when the location has no character gizmos.
        /// Otherwise one gizmo is picked at random and the character takes its position and
        /// rotation, so each visit can place the character at a different spot; the curve setup
        /// runs last with the location camera and bend.
        /// </summary>
        private void SetupMapCharacters(Transform[] charactersGizmos, Camera scrollCamera, float bend)
        {
            if (charactersGizmos == null || charactersGizmos.Length == 0)
            {
                return;
            }

            int index = RandomUtils.RandomInt(0, charactersGizmos.Length, true);

            Transform gizmo = charactersGizmos[index];
            Transform friendlyGiantCharacter = _friendlyGiantCharacter.GetCachedTransform();
            friendlyGiantCharacter.position = gizmo.position;
            friendlyGiantCharacter.rotation = gizmo.rotation;

            _friendlyGiantCharacter.SetupCurwedZ(scrollCamera, bend);
        }

        /// <summary>
        /// Rebuilds the node path from scratch: one node per entry in _locationModel.Levels, each
        /// with its friends list and a player panel that reflects IsLevelSelected. Gizmos are
        /// matched to levels by index, so levelNodesGizmos needs at least as many entries as there
        /// are levels. With 20 levels, gizmos 0 to 19 are used and any extra gizmos stay unused.
        /// </summary>
        private void SetupMapLevelNodes(Transform[] levelNodesGizmos)
        {
            _mapLevelNodesPath.Clear();

            for (int i = 0, len = _locationModel.Levels.Length; i < len; i++)
            {
                Level level = _locationModel.Levels[i];
                List<Modules.App.Services.Facebook.FBFriend> friends = _locationModel.GetFriendsOnTheMapForLevel(level.LevelNumber);

                MapLevelNode mapLevelNode = _mapLevelNodesPath.Add(level, friends);
                mapLevelNode.SetPlayerPanel(level.IsLevelSelected, _playerModel.CurrentPlayer.FacebookAvatar);

                Transform levelNodeTransform = mapLevelNode.GetCachedTransform();
                Transform gizmo = levelNodesGizmos[i];
                levelNodeTransform.position = gizmo.position;
            }
        }

        /// <summary>
        /// Moves the previous and next portals to gizmos 0 and 1, so the array needs two entries.
        /// Keys on the next portal show only when the journey has a locker, contains
        /// LastUnlockLevel, and that level is complete. Example: a locker journey holding level 30,
        /// with LastUnlockLevel 30 complete and 2 Phizzwizards, shows 2 keys. If level 30 is not
        /// yet complete, both tests fail and the final line hides the keys.
        /// </summary>
        private void SetupMapPortalNodes(Transform[] portalNodesGizmos, Journey journey)
        {
            MapPortalNodes mapPortalNodes = _mapWindow.MapPortalNodesPath;
            mapPortalNodes.PortalNodePrev.SetPosition(portalNodesGizmos[0].position);
            mapPortalNodes.PortalNodeNext.SetPosition(portalNodesGizmos[1].position);

            int lastUnlockLevel = _playerModel.CurrentPlayer.LastUnlockLevel;
            int amountPhizzwizards = _playerModel.CurrentPlayer.AmountPhizzwizards;
            MapPortalNode journeyLocationNodeNext = mapPortalNodes.PortalNodeNext;

            if (!journey.IsHasLocker || !journey.HasLevel(lastUnlockLevel))
            {
                journeyLocationNodeNext.SetVisibleKeys(false);
            }
            else if (journey.IsHasLocker && _dataService.IsLevelComplete(lastUnlockLevel) &&
                     journey.HasLevel(lastUnlockLevel))
            {
                journeyLocationNodeNext.SetVisibleKeys(true);
                journeyLocationNodeNext.SetKeys(amountPhizzwizards);
                return;
            }

            journeyLocationNodeNext.SetVisibleKeys(false);
        }

        /// <summary>
        /// Bounds camera scrolling by the Z positions of the first and last nodes, then places the
        /// camera by the MapStateContext left in _tempModel. StayOnCurrentLevel falls back from the
        /// stored level to the last unlocked level, then to the first node. MoveToNextLevel starts
        /// on the stored level and animates to the next one. OpenningLocation and ScrollBack start
        /// at the last node, and ScrollForward at the first. None starts at the last unlocked node,
        /// or at the last node when that level is not on this map.
        /// </summary>
        private void SetupMapCamera(Camera scrollCamera)
        {
            MapStateContext context = _tempModel.MapStateContext;
            MapLevelNode firstLevelNode = _mapLevelNodesPath.GetFirstLevelNode();
            MapLevelNode lastLevelNode = _mapLevelNodesPath.GetLastLevelNode();
            MapLevelNode nextLevelNode = _mapLevelNodesPath.GetLevelOfNumber(_playerModel.CurrentPlayer.LastUnlockLevel);

            _cameraController.Setup(firstLevelNode.ZPosition, lastLevelNode.ZPosition, scrollCamera.transform);

            if (context == MapStateContext.StayOnCurrentLevel)
            {
                MapLevelNode selectedLevelNode = _mapLevelNodesPath.GetLevelOfNumber(_tempModel.LevelNumber);
                if (selectedLevelNode != null)
                {
                    _cameraController.SetTo(selectedLevelNode.GetCachedTransform());
                }
                else if (nextLevelNode != null)
                {
                    _cameraController.SetTo(nextLevelNode.GetCachedTransform());
                }
                else
                {
                    _cameraController.SetTo(firstLevelNode.GetCachedTransform());
                }
            }

            if (context == MapStateContext.MoveToNextLevel)
            {
                _soundManager.PlaySfx(AppSounds.NewLevel);
                MapLevelNode selectedNode = _mapLevelNodesPath.GetLevelOfNumber(_tempModel.LevelNumber);
                _cameraController.SetTo(selectedNode.GetCachedTransform());

                // When the animated move finishes, CameraController_MoveToEnded opens the target
                // popup for this level unless IsRateUsShowed is set.
                if(nextLevelNode != null) _cameraController.MoveTo(nextLevelNode.GetCachedTransform());
            }
            
            if (context == MapStateContext.OpenningLocation)
            {
                _cameraController.SetTo(lastLevelNode.GetCachedTransform());
            }

            if (context == MapStateContext.ScrollBack)
            {
                _cameraController.SetTo(lastLevelNode.GetCachedTransform());
            }

            if (context == MapStateContext.ScrollForward)
            {
                _cameraController.SetTo(firstLevelNode.GetCachedTransform());
            }

            if (context == MapStateContext.None && nextLevelNode != null)
            {
                _cameraController.SetTo(nextLevelNode.GetCachedTransform());
            }
            else if (context == MapStateContext.None && nextLevelNode == null)
            {
                _cameraController.SetTo(lastLevelNode.GetCachedTransform());
            }

            _mapWindow.SetWorldCamera(scrollCamera);
            // Resets the context so the next activation that gets no new request uses the None
            // placement.
            _tempModel.MapStateContext = MapStateContext.None;
        }

        /// <summary>
        /// Grants StartCoins only when LastUnlockLevel is exactly 6 and IsFreeCoinsShowed is false.
        /// The flag is set and saved in the same step, so later visits at level 6 skip the grant.
        /// Example: 100 coins plus a StartCoins amount of 50 leaves 150. CurrentPurchase and the
        /// FreeCoins context are set before the result popup is shown, so they are in place when it
        /// opens.
        /// </summary>
        private void ViewPopupFreeCoins()
        {
            Player player = _playerModel.CurrentPlayer;
            if (player.LastUnlockLevel == 6 && player.IsFreeCoinsShowed == false)
            {
                player.AmountCoins += _purchaseModel.StartCoins.Amount;
                player.IsFreeCoinsShowed = true;
                _dataService.UpdatePlayer(null, null);
                _uiManager.MapWindow.PlayCoinsFly(_screenManager.OrientationType);
                _purchaseModel.CurrentPurchase = _purchaseModel.StartCoins;
                _purchaseModel.ResultPurchaseContext = ResultPurchaseContext.FreeCoins;
                _uiManager.Show(_uiManager.ResultPurchasePopup);
                _rgAnalyticsService.TrackStartCoins(_purchaseModel.StartCoins.Amount);
            }
        }

        /// <summary>
        /// Refreshes the mail count after every request. For an accepted Phizzwizard message it
        /// also updates the key count on the next portal and in the unlock popup. When the count
        /// reaches 0, the next portal is hidden and the unlock popup is replaced by the
        /// location-unlocked popup; any other count leaves both popups as they are.
        /// </summary>
        public void PopupMessages_SendrequestComplete(Message message)
        {
            List<Message> messages = _messageModel.Messages;
            _mapWindow.SetupPanelsMail(messages.Count);

            if (message.ResourceType == MessageResourceType.Phizzwizard &&
                    message.ActionType == MessageActionType.Accept)
            {
                MapPortalNodes mapPortalNodes = _mapWindow.MapPortalNodesPath;

                Player player = _playerModel.CurrentPlayer;
                MapPortalNode journeyLocationNodeNext = mapPortalNodes.PortalNodeNext;

                journeyLocationNodeNext.SetKeys(player.AmountPhizzwizards);
                _popupUnlockLocation.Setup(player.AmountPhizzwizards);

                if (player.AmountPhizzwizards == 0)
                {
                    journeyLocationNodeNext.SetVisible(false);
                    _uiManager.Hide(_popupUnlockLocation);
                    _uiManager.Show(_popupLocationUnlocked);
                }
            }
        }

        /// <summary>
        /// The click sound plays even when the click is then ignored. The checks run in order: a
        /// moving camera ignores the click, zero lives opens the get-more-lives popup, and a node
        /// past LastUnlockLevel is ignored. So with 0 lives, even a locked node opens the lives
        /// popup. Only a playable node stores the target, the PreLevel context and both level
        /// numbers in _tempModel before the target popup opens.
        /// </summary>
        public void MapLevelNodesPath_LevelNodeClicked(MapLevelNode levelNode)
        {
            _soundManager.PlaySfx(AppSounds.ClickButton);

            if (_cameraController.isMoving)
            {
                return;
            }

            if (_playerModel.CurrentPlayer.AmountLives == 0)
            {
                _uiManager.Show(_popupGetMoreLives);
                return;
            }

            if (levelNode.LevelNumber > _playerModel.CurrentPlayer.LastUnlockLevel)
            {
                return;
            }

            Target target = _dataService.GetTarget(levelNode.LevelConfigNumber);
            _tempModel.Target = target;
            _tempModel.PopupLevelTargetContext = PopupLevelTargetContext.PreLevel;
            _tempModel.LevelNumber = levelNode.LevelNumber;
            _tempModel.LevelConfigNumber = levelNode.LevelConfigNumber;
            _uiManager.Show(_popupLevelTargetNormal);
        }

        /// <summary>
        /// Shows the unlock popup after a game that completed the locker level of the current
        /// journey. LastCompleteLevel is reset to 0 and saved before the popup opens, so the popup
        /// does not reappear on the next activation. Example: LastUnlockLevel 30 in a locker
        /// journey holding 30, with LastCompleteLevel 30, shows it; LastCompleteLevel 29 does not.
        /// </summary>
        private void ViewPopLockLocationAfterGame()
        {
            Player player = _playerModel.CurrentPlayer;

            bool isHasLocker = _journeyModel.CurrentJourney.IsHasLocker &&
                               _journeyModel.CurrentJourney.HasLevel(player.LastUnlockLevel);

            if (isHasLocker && player.LastCompleteLevel == player.LastUnlockLevel)
            {
                player.LastCompleteLevel = 0;
                _dataService.UpdatePlayer(null, null);
                _uiManager.Show(_popupUnlockLocation);
            }
        }

        private void MapWindow_TestLevelsClicked()
        {
        }

        /// <summary>
        /// Each journey button sets ScrollForward, so the camera starts at the first node of the
        /// new map, and then loads the journey by type.
        /// </summary>
        private void MapWindow_OrphanageClicked()
        {
            _tempModel.MapStateContext = MapStateContext.ScrollForward;
            LoadJourney(JourneyType.Orphanage);
        }

        private void MapWindow_LondonClicked()
        {
            _tempModel.MapStateContext = MapStateContext.ScrollForward;
            LoadJourney(JourneyType.London);
        }

        private void MapWindow_GiantWorldClicked()
        {
            _tempModel.MapStateContext = MapStateContext.ScrollForward;
            LoadJourney(JourneyType.GiantWorld);
        }

        private void MapWindow_LORVOZAHomeClicked()
        {
            _tempModel.MapStateContext = MapStateContext.ScrollForward;
            LoadJourney(JourneyType.LORVOZAHome);
        }
        
        private void MapWindow_CopenhagenClicked()
        {
            _tempModel.MapStateContext = MapStateContext.ScrollForward;
            LoadJourney(JourneyType.Copenhagen);
        }

        private void MapWindow_LORVOZACavernClicked()
        {
            _tempModel.MapStateContext = MapStateContext.ScrollForward;
            LoadJourney(JourneyType.LORVOZACavern);
        }

        private void MapWindow_GiantLoreClicked()
        {
            _tempModel.MapStateContext = MapStateContext.ScrollForward;
            LoadJourney(JourneyType.GiantLore);
        }

        private void MapWindow_ResourceLivesClicked()
        {
            _uiManager.Show(_popupGetMoreLives);
        }

        /// <summary>
        /// The shop opens only with a connection. Offline, an information popup with the
        /// NoInternetStore context shows and then hides itself after DelayToShowPopup seconds.
        /// </summary>
        private void MapWindow_ResourceCoinsClicked()
        {
            if (NetworkService.IsConnect())
            {
                _uiManager.Show(_popupShop);
            }
            else
            {
                _tempModel.PopupFacebookStateContext = PopupInformationContext.NoInternetStore;
                _uiManager.Show(_popupInformation);
                StartCoroutine(ShowDelayPopUp(DelayToShowPopup));
            }
        }

        /// <summary>
        /// Follows the same pattern as the coins button, using the messages popup and the
        /// NoInternet context.
        /// </summary>
        private void MapWindow_MailClicked()
        {
            if (NetworkService.IsConnect())
            {
                _uiManager.Show(_popupMessages);
            }
            else
            {
                _tempModel.PopupFacebookStateContext = PopupInformationContext.NoInternet;
                _uiManager.Show(_popupInformation);
                StartCoroutine(ShowDelayPopUp(DelayToShowPopup));
            }
        }

        private void MapWindow_DreamWorldClicked()
        {
            _uiManager.Show(_popupRateUs);
        }

        /// <summary>
        /// Passes every countdown tick to the unlock popup, including the final DateTime.MinValue.
        /// </summary>
        private void MapState_UpdateTime(DateTime time)
        {
            _popupUnlockLocation.SetTime(time);
        }

        /// <summary>
        /// Runs when the countdown ends, and acts only if the current journey holds the level just
        /// below LastUnlockLevel; for example, LastUnlockLevel 31 needs level 30 in this journey.
        /// It then hides the unlock popup, marks the location's last level completed and
        /// unselected, and rebuilds the level and portal nodes without reloading the map.
        /// </summary>
        private void MapState_UpdateNodes()
        {
            if (!_journeyModel.CurrentJourney.HasLevel(_playerModel.CurrentPlayer.LastUnlockLevel - 1)) return;
            _uiManager.Hide(_popupUnlockLocation);

            Level level = _locationModel.Levels[_locationModel.Levels.Length - 1];
            level.IsLevelSelected = false;
            level.IsLevelCompleted = true;

            LocationController locationController = _tempModel.LocationController;
            Transform[] levelNodesGizmos = locationController.LevelNodesGizmos;
            Transform[] portalNodesGizmos = locationController.PortalNodesGizmos;

            SetupMapLevelNodes(levelNodesGizmos);
            SetupMapPortalNodes(portalNodesGizmos, _journeyModel.CurrentJourney);
        }

        /// <summary>
        /// With no next journey, it does nothing. ScrollForward is written before the branches, so
        /// it stays in _tempModel even when no journey loads. The next journey is loaded when it
        /// holds LastUnlockLevel or ends below it; if its location is missing,
        /// TryInitializeAssetConfigs runs and a CouldntConnect notice shows instead. Example: for a
        /// next journey with levels 31 to 45, LastUnlockLevel 38 loads at 38 and 50 loads at 31.
        /// With 25, the unlock popup shows only if level 25 is complete and the current journey has
        /// a locker.
        /// </summary>
        private void MapController_MoveToNextLocation()
        {
            Journey nextJourney = _journeyModel.GetNextJourneyByOrder(_journeyModel.CurrentJourney);
            Journey currentJourney = _journeyModel.CurrentJourney;
            int lastUnlockLevel = _playerModel.CurrentPlayer.LastUnlockLevel;

            if (nextJourney == null)
            {
                return;
            }

            _tempModel.MapStateContext = MapStateContext.ScrollForward;

            if (nextJourney.HasLevel(lastUnlockLevel))
            {
                if (!_journeyService.HasLocation(nextJourney))
                {
                    TryInitializeAssetConfigs();
                    _tempModel.PopupFacebookStateContext = PopupInformationContext.CouldntConnect;
                    _uiManager.Show(_popupInformation);
                    StartCoroutine(ShowDelayPopUp(DelayToShowPopup));
                    return;
                }

                LoadJourney(nextJourney, true);
            }
            else if (nextJourney.Levels[nextJourney.Levels.Length - 1] < lastUnlockLevel)
            {
                if (!_journeyService.HasLocation(nextJourney))
                {
                    TryInitializeAssetConfigs();
                    _tempModel.PopupFacebookStateContext = PopupInformationContext.CouldntConnect;
                    _uiManager.Show(_popupInformation);
                    StartCoroutine(ShowDelayPopUp(DelayToShowPopup));
                    return;
                }

                LoadJourney(nextJourney, true);
            }
            else if (_dataService.IsLevelComplete(lastUnlockLevel) && currentJourney.IsHasLocker)
            {
                _uiManager.Show(_popupUnlockLocation);
            }
        }

        /// <summary>
        /// Unlike the forward path, a missing location only runs TryInitializeAssetConfigs and
        /// returns with no notice, and the context is written only when the journey will load.
        /// ScrollBack puts the camera on the last node of the previous map.
        /// </summary>
        private void MapController_MoveToPrevLocation()
        {
            Journey prevJourney = _journeyModel.GetPrevJourneyByOrder(_journeyModel.CurrentJourney);
            if (prevJourney == null) return;
            if (!_journeyService.HasLocation(prevJourney))
            {
                TryInitializeAssetConfigs();
                return;
            }

            _tempModel.MapStateContext = MapStateContext.ScrollBack;
            LoadJourney(prevJourney, false);
        }

        /// <summary>
        /// Calls InitializeAssetConfigs only when NetworkService reports no connection; with a
        /// connection it does nothing.
        /// </summary>
        private void TryInitializeAssetConfigs()
        {
            if (!NetworkService.IsConnect())
            {
                _dataService.InitializeAssetConfigs(false, true);
            }
        }

        /// <summary>
        /// Loading by type sets LevelNumber to -1 and LevelConfigNumber to 0, so the next
        /// activation does not reuse a level number from the previous map.
        /// </summary>
        private void LoadJourney(JourneyType journeyType)
        {
            _tempModel.LevelNumber = -1;
            _tempModel.LevelConfigNumber = 0;

            Journey journey = _journeyService.GetJourney(_journeyModel.Journeys, journeyType);
            _journeyModel.SelectedJourney = journey;
            _stateManager.Activate(_stateManager.LoadingMapState);
        }

        /// <summary>
        /// Picks the entry level for the loading state: the journey's first level when moving
        /// forward, its last when moving back, but LastUnlockLevel whenever the journey contains
        /// it. Example: for levels 16 to 30 with LastUnlockLevel 40, forward gives 16 and back
        /// gives 30; with LastUnlockLevel 20, both give 20. The same number goes into LevelNumber
        /// and LevelConfigNumber.
        /// </summary>
        private void LoadJourney(Journey journey, bool nextJourney)
        {
            int lastUnlockLevel = _playerModel.CurrentPlayer.LastUnlockLevel;
            int levelNumber = nextJourney ? journey.Levels[0] : journey.Levels[journey.Levels.Length - 1];

            if (journey.HasLevel(lastUnlockLevel))
            {
                levelNumber = lastUnlockLevel;
            }

            _tempModel.LevelNumber = levelNumber;
            _tempModel.LevelConfigNumber = levelNumber;
            _journeyModel.SelectedJourney = journey;
            _stateManager.Activate(_stateManager.LoadingMapState);
        }

        /// <summary>
        /// A swipe start enables scrolling and tells the camera that a drag has begun.
        /// </summary>
        private void InputManager_SwipeStart(Gesture gesture)
        {
            _isSwipe = true;
            _cameraController.MapScrollStart();
        }

        private void InputManager_Swipe(Gesture gesture)
        {
            if (!_isSwipe)
            {
                return;
            }

            _cameraController.MapScroll(ScaleDelta(gesture.deltaPosition.y));
        }

        private void InputManager_SwipeEnd(Gesture gesture)
        {
            _isSwipe = false;
            _cameraController.MapScrollEnd(ScaleDelta(gesture.deltaPosition.y));
        }

        /// <summary>
        /// Makes a vertical swipe delta independent of screen size by dividing it by the longer
        /// screen side and multiplying by 10. Example: a move of 96 on a 1080 by 1920 portrait
        /// screen gives 96 / 1920 * 10 = 0.5, and a 1920 by 1080 landscape screen also divides by
        /// 1920. On a square screen the width is used.
        /// </summary>
        private float ScaleDelta(float delta)
        {
            float value;

            if (Screen.height > Screen.width)
            {
                value = delta / Screen.height;
            }
            else
            {
                value = delta / Screen.width;
            }

            return value * 10f;
        }

        private void PopupLevelTarget_PlayClicked()
        {
            StartGame();
        }

        /// <summary>
        /// A logged-in player is logged out; anyone else goes through the login flow.
        /// </summary>
        private void OnFBClicked()
        {
            Player player = _playerModel.CurrentPlayer;
            if (player.IsLoggedFb)
            {
                ActionFBLogout();
            }
            else
            {
                Action_FacebookLogin();
            }
            
        }

        /// <summary>
        /// On the level target popup, the same kind of button calls FacebookInvite when the player
        /// is logged in and starts the login flow otherwise.
        /// </summary>
        private void OnLevelFBClicked()
        {
            Player player = _playerModel.CurrentPlayer;
            if (player.IsLoggedFb)
            {
                _dataService.FacebookInvite();
            }
            else
            {
                Action_FacebookLogin();
            }
        }

        /// <summary>
        /// Logs out, then shows the Disconnected notice and hides it after DelayToShowPopup
        /// seconds.
        /// </summary>
        private void ActionFBLogout()
        {
            _dataService.LogoutFacebook();

            _tempModel.PopupFacebookStateContext = PopupInformationContext.Disconnected;
            _uiManager.Show(_popupInformation);
            StartCoroutine(ShowDelayPopUp(DelayToShowPopup));
        }

        /// <summary>
        /// When offline or already logged in, this only shows a notice that hides itself. Otherwise
        /// it hides the level target popup and shows a Connecting notice while LoginFacebook runs
        /// with three callbacks. The first handles success, the second swaps the notice for the
        /// synchronization popup, and the third shows CouldntConnectFB.
        /// </summary>
        private void Action_FacebookLogin()
        {
            if (!NetworkService.IsConnect())
            {
                _tempModel.PopupFacebookStateContext = PopupInformationContext.NoInternet;
                _uiManager.Show(_popupInformation);
                StartCoroutine(ShowDelayPopUp(DelayToShowPopup));
                return;
            }
            if (_playerModel.CurrentPlayer.IsLoggedFb)
            {
                _tempModel.PopupFacebookStateContext = PopupInformationContext.Connected;
                _uiManager.Show(_popupInformation);
                StartCoroutine(ShowDelayPopUp(DelayToShowPopup));
                return;
            }
            _popupLevelTargetNormal.Hide();
            _tempModel.PopupFacebookStateContext = PopupInformationContext.Connecting;
            _uiManager.Show(_popupInformation);

            _dataService.LoginFacebook(() =>
            {
                // On success, the location model is refreshed for the current journey before the
                // nodes are rebuilt, so the rebuilt path uses the refreshed model. Invites are
                // checked last. Both outcomes hide the Connected notice after the delay, but the
                // mail count is refreshed only on success.
                _dataService.UpdateLocationModel(_tempModel.LocationController, _journeyModel.CurrentJourney, () =>
                {
                    SetupMapLevelNodes(_tempModel.LocationController.LevelNodesGizmos);

                    _uiManager.Hide(_popupInformation);
                    _uiManager.Hide(_popupSynchronization);
                    _tempModel.PopupFacebookStateContext = PopupInformationContext.Connected;
                    _uiManager.Show(_popupInformation);

                    _dataService.CheckInvites(() =>
                    {
                       SetupViewPanelsMail();
                       StartCoroutine(ShowDelayPopUp(DelayToShowPopup));
                    },
                    (errorCode) =>
                    {
                       StartCoroutine(ShowDelayPopUp(DelayToShowPopup));
                    });
                });
            },
            () =>
            {
                _uiManager.Hide(_popupInformation);
                _uiManager.Show(_popupSynchronization);
            },
            (errorCode) =>
            {
                _uiManager.Hide(_popupInformation);
                _uiManager.Hide(_popupSynchronization);
                _tempModel.PopupFacebookStateContext = PopupInformationContext.CouldntConnectFB;
                _uiManager.Show(_popupInformation);
                StartCoroutine(ShowDelayPopUp(DelayToShowPopup));
            }
            );

            // Runs on every login attempt that gets this far, whatever its outcome.
            _rgAnalyticsService.TrackFB(RgAnalyticsEvents.FConnect, RgAnalyticsEvents.Click);
        }

        /// <summary>
        /// Runs after an animated MoveTo. Unless the rate-us flag is set, it acts as a click on the
        /// LastUnlockLevel node, so the same checks apply and the target popup opens when that
        /// level is playable.
        /// </summary>
        private void CameraController_MoveToEnded()
        {
            if (_tempModel.IsRateUsShowed)
            {
                return;
            }

            MapLevelNodesPath_LevelNodeClicked(
                _mapLevelNodesPath.GetLevelOfNumber(_playerModel.CurrentPlayer.LastUnlockLevel));
        }

        /// <summary>
        /// Hides the information popup after delay seconds, whichever notice it is showing at that
        /// moment.
        /// </summary>
        private IEnumerator ShowDelayPopUp(float delay)
        {
            yield return new WaitForSeconds(delay);
            _uiManager.Hide(_popupInformation);
        }

        /// <summary>
        /// The level was already stored in _tempModel by the node click before the target popup
        /// opened.
        /// </summary>
        private void StartGame()
        {
            _stateManager.Activate(_stateManager.LoadingInGameState);
        }

        protected override void UpdateOrientation(ScreenOrientationType type)
        {
            _mapWindow.UpdateOrientation(type);
        }

        private void MapWindow_CheatsClicked()
        {
            _stateManager.Activate(_stateManager.CheatsState);
        }

        /// <summary>
        /// Schedules a notification with the localized unlock text, delayed by the milliseconds
        /// from now until the time UpdateTimerToUnlockLocation returns. Example: an unlock time 90
        /// minutes after now gives 5,400,000 ms.
        /// </summary>
        private void SendUnlockNotification()
        {
            string notificationText = _localizationManager.GetLocalizateText(AppLocalisation.PushLocationUnlocked);
            DateTime dateTimeNow = _playerModel.CurrentPlayer.GetDateTimeNow();
            var timeMilliseconds =
                (long)_playerModel.CurrentPlayer.UpdateTimerToUnlockLocation().Subtract(dateTimeNow).TotalMilliseconds;
            _notificationService.SendNotification(notificationText, timeMilliseconds, string.Empty, "app_icon.png", string.Empty, string.Empty, string.Empty);
        }

        private void MapWindow_PlayServiceClicked()
        {
            _uiManager.Show(_uiManager.PlayServicePopup);
        }
    }
}
