/*
 * Tracks one current window and two popup stacks, and shows or hides them through the views' own
 * Show and Hide. Popups tied to the window go in one list and common popups in the other, with the
 * last entry counted as the top. The input manager's UI detection flag is kept on exactly while
 * either list has an entry. Hiding a popup re-opens the popup it recorded as its predecessor, and
 * showing a new window hides the old one, which closes every window popup. Both lists are created
 * only in Initialize and set to null in Release, so Show, Hide and the per-frame Escape handling
 * in Update need Initialize to have run first.
 */
using System.Collections;
using System.Collections.Generic;
using Common.Managers.Input;
using Common.Tools.Singleton;
using Modules.App.Context;
using Modules.UI.Base;
using Modules.UI.Popups.BoosterPurchase;
using Modules.UI.Popups.GetMoreLives;
using Modules.UI.Popups.LevelTarget;
using Modules.UI.Popups.Messages;
using Modules.UI.Popups.NoMoreMoves;
using Modules.UI.Popups.OutOfMoves;
using Modules.UI.Popups.QuitLevel;
using Modules.UI.Popups.RateUs;
using Modules.UI.Popups.Reinforcement;
using Modules.UI.Popups.ResultPurchase;
using Modules.UI.Popups.Shop;
using Modules.UI.Popups.UnlockLocation;
using Modules.UI.Windows.InGame;
using Modules.UI.Windows.LoadingInGame;
using Modules.UI.Windows.LoadingMap;
using Modules.UI.Windows.Map;
using Modules.UI.Windows.Menu;
using Modules.UI.Windows.Preloader;
using Modules.UI.Windows.Test;
using UnityEngine;
using Modules.UI.Popups.LocationUnlocked;
using Modules.UI.Popups.Credits;
using Modules.UI.Popups.Information;
using Modules.UI.Popups.LevelCelebration;
using Modules.UI.Popups.Synchronization;
using Modules.UI.Popups.PlayService;

namespace Modules.App.Services.UI {
public class UIManager : MonoBehaviour {
    [SerializeField]
    private PreloaderWindow _preloaderWindow;
    [SerializeField]
    private MenuWindow _menuWindow;
    [SerializeField]
    private LoadingMapWindow _loadingMapWindow;
    [SerializeField]
    private MapWindow _mapWindow;
    [SerializeField]
    private LoadingInGameWindow _loadingInGameWindow;
    [SerializeField]
    private InGameWindow _inGameWindow;
    [SerializeField]
    private TestSDKWindow _testSDKWindow;
    [SerializeField]
    private CheatsWindow _cheatsWindow;

    [SerializeField]
    private PopupLevelTargetNormal _levelTargetNormalPopup;
    [SerializeField]
    private PopupLevelTargetDream _levelTargetDreamPopup;
    [SerializeField]
    private PopupOutOfMoves _outOfMovesPopup;
    [SerializeField]
    private PopupUnlockLocation _unlockLocationPopup;
    [SerializeField]
    private PopupMessages _messagesPopup;
    [SerializeField]
    private PopupGetMoreLives _getMoreLivesPopup;
    [SerializeField]
    private PopupResultPurchase _resultPurchasePopup;
    [SerializeField]
    private PopupShop _shopPopup;
    [SerializeField]
    private PopupBoosterPurchase _boosterPurchasePopup;
    [SerializeField]
    private PopupRateUs _rateUsPopup;
    [SerializeField]
    private PopupAskFriends _askFriendsPopup;
    [SerializeField]
    private PopupInformation _informationPopup;
    [SerializeField]
    private PopupGoalReinforcement _goalReinforcementPopup;
    [SerializeField] 
    private PopupNoMoreMoves _noMoreMovesPopup;
    [SerializeField]
    private PopupQuitLevel _quitLevelPopup;
    [SerializeField]
    private PopupQuitGame _quitLevelGame;
    [SerializeField]
    private PopupLocationUnlocked _locationUnlockedPopup;
    [SerializeField]
    private PopupCredits _creditsPopup;
    [SerializeField]
    private PopupLevelCelebration _levelCelebrationPopup;
    [SerializeField]
    private PopupSynchronization _synchronizationPopup;
    [SerializeField]
    private PopupPlayService _playServicePopup;

    [SerializeField]
    private PanelSettings _mapPanelSettings;
    [SerializeField]
    private PanelSettings _inGamePanelSettings;

    /// <summary>
    /// Set by ShowWindow only. HideWindow does not clear it, so after hiding it can still name a
    /// hidden window.
    /// </summary>
    private UIWindowView _currentWindow;
    private UIWindowView _previousWindow;

    /// <summary>
    /// Popups owned by the current window. They are all closed, top first, whenever any window is
    /// hidden through HideWindow.
    /// </summary>
    private List<UIPopupView> _currentWindowPopups;
    /// <summary>
    /// Popups added with isCommon set to true. Window switches do not touch them, and Escape closes
    /// them before any window popup.
    /// </summary>
    private List<UIPopupView> _commonPopups;

    /// <summary>
    /// Set when Escape closed a popup in this frame's Update and cleared at the start of the next
    /// Update, so CanShowClosePopup can refuse on that frame.
    /// </summary>
    private bool _closeOnThisFrame;

    public PreloaderWindow PreloaderWindow { get { return _preloaderWindow; } }
    public MenuWindow MenuWindow { get { return _menuWindow; } }
    public LoadingMapWindow LoadingMapWindow { get { return _loadingMapWindow; } }
    public MapWindow MapWindow { get { return _mapWindow; } }
    public LoadingInGameWindow LoadingInGameWindow { get { return _loadingInGameWindow; } }
    public InGameWindow InGameWindow { get { return _inGameWindow; } }
    public UIWindowView CurrentWindow { get { return _currentWindow; } }
    public TestSDKWindow TestSDKWindow { get { return _testSDKWindow; } }
    public CheatsWindow CheatsWindow { get { return _cheatsWindow; } }

    public PopupLevelTargetNormal LevelTargetNormalPopup { get { return _levelTargetNormalPopup; } }
    public PopupLevelTargetDream LevelTargetDreamPopup { get { return _levelTargetDreamPopup; } }
    public PopupOutOfMoves OutOfMovesPopup{ get { return _outOfMovesPopup; } }
    public PopupUnlockLocation UnlockLocationPopup { get { return _unlockLocationPopup; } }
    public PopupMessages MessagesPopup { get { return _messagesPopup; } }
    public PopupGetMoreLives GetMoreLivesPopup { get { return _getMoreLivesPopup; } }
    public PopupResultPurchase ResultPurchasePopup { get { return _resultPurchasePopup; } }
    public PopupShop ShopPopup { get { return _shopPopup; } }
    public PopupBoosterPurchase BoosterPurchasePopup { get { return _boosterPurchasePopup; } }
    public PopupRateUs RateUsPopup { get { return _rateUsPopup; } }
    public PopupAskFriends AskFriendsPopup { get { return _askFriendsPopup; } }
    public PopupInformation InformationPopup { get { return _informationPopup; } }
    public PopupGoalReinforcement GoalReinforcementPopup { get { return _goalReinforcementPopup; } }
    public PopupNoMoreMoves NoMoreMovesPopup { get { return _noMoreMovesPopup; } } 
    public PopupQuitLevel PopupQuitLevel { get{return _quitLevelPopup;} }
    public PopupQuitGame PopupQuitGame { get{return _quitLevelGame;} }
    public PopupLocationUnlocked LocationUnlockedPopup { get { return _locationUnlockedPopup; } }
    public PopupCredits CreditsPopup { get { return _creditsPopup; } }
    public PopupLevelCelebration LevelCelebrationPopup { get { return _levelCelebrationPopup; } }
    public PopupSynchronization SynchronizationPopup { get { return _synchronizationPopup; } }
    public PopupPlayService PlayServicePopup { get { return _playServicePopup; } }

    public PanelSettings MapPanelSettings { get { return _mapPanelSettings; } }
    public PanelSettings InGamePanelSettings { get { return _inGamePanelSettings; } }

    public List<UIPopupView> CurrentWindowPopups { get { return _currentWindowPopups; } }
    public List<UIPopupView> CommonPopups { get { return _commonPopups; } }


    ////////////////////////////////////////
    // PUBLIC METHODS

    public void Initialize() {
        // Replaces any lists from a previous run rather than clearing them. The detection update
        // then turns UI detection off if it was left on, because both lists are empty.
        _currentWindow = null;
        _previousWindow = null;
        _currentWindowPopups = new List<UIPopupView>();
        _commonPopups = new List<UIPopupView>();

        UpdateUIDetectionMode();
    }

    public void Release() {
        _currentWindow = null;
        _previousWindow = null;
        _currentWindowPopups = null;
        _commonPopups = null;
    }

    /// <summary>
    /// Dispatches on runtime type. Popups shown this way always go to the window list, never the
    /// common list, and other UIScreenView kinds are ignored.
    /// </summary>
    public void Show(UIScreenView screenView) {
        if (screenView == null) {
            return;
        }

        if (screenView is UIWindowView) {
            ShowWindow((UIWindowView) screenView);
        } else if (screenView is UIPopupView) {
            ShowPopup((UIPopupView) screenView);
        }
    }

    public void Hide(UIScreenView screenView) {
        if (screenView == null) {
            return;
        }

        if (screenView is UIWindowView) {
            HideWindow((UIWindowView) screenView);
        } else if (screenView is UIPopupView) {
            HidePopup((UIPopupView) screenView);
        }
    }

    /// <summary>
    /// The new window becomes current before the old one is hidden. Showing the window that is
    /// already current hides it, closes its popups and shows it again. On the first call
    /// _currentWindow is null, so nothing is hidden.
    /// </summary>
    public void ShowWindow(UIWindowView window) {
        if (window == null) {
            return;
        }

        _previousWindow = _currentWindow;
        _currentWindow = window;

        HideWindow(_previousWindow);
        window.Show();
    }

    /// <summary>
    /// Closes the current window's popups whichever window is passed in. Each HidePopup removes the
    /// top entry but may push that popup's predecessor back into this list. The loop unwinds those
    /// too, so it exits only once no predecessor remains.
    /// </summary>
    public void HideWindow(UIWindowView window) {
        if (window == null) {
            return;
        }

        window.Hide();

        while (_currentWindowPopups.Count > 0) {
            UIPopupView popup = _currentWindowPopups[_currentWindowPopups.Count - 1];
            HidePopup(popup);
        }

    }

    /// <summary>
    /// The list is not checked for duplicates. A popup shown twice is listed twice, and one
    /// HidePopup removes only one entry, which leaves detection on. Detection is updated before
    /// popup.Show runs.
    /// </summary>
    public void ShowPopup(UIPopupView popup, bool isCommon = false) {
        if (popup == null) {
            return;
        }

        if (isCommon) {
            _commonPopups.Add(popup);
        } else {
             _currentWindowPopups.Add(popup);
        }

        UpdateUIDetectionMode();
        popup.Show();
    }

    /// <summary>
    /// Removes the popup from both lists, so the caller need not know which list holds it. The
    /// predecessor link is cleared before Hide, so a later hide will not re-open it again. The
    /// predecessor is re-shown as a window popup even if it had been common.
    /// </summary>
    public void HidePopup(UIPopupView popup) {
        if (popup == null) {
            return;
        }

        _currentWindowPopups.Remove(popup);
        _commonPopups.Remove(popup);

        UpdateUIDetectionMode();

        UIPopupView prevPopup = popup.GetPrevPopup();
        popup.SetPrevPopup(null);

        popup.Hide();

        if (prevPopup != null) {
            ShowPopup(prevPopup);
        }
    }

    private void UpdateUIDetectionMode() {
        // Any listed popup counts, whether common or window-owned.
        bool isDetectionEnabled = _commonPopups.Count > 0 || _currentWindowPopups.Count > 0;

        var inputManager = MonoSingleton<AppContext>.Instance.InputManager;
        // The setter is called only when the flag actually changes, so repeated shows and hides
        // make no redundant calls.
        if (inputManager.IsUIDetectionEnabled != isDetectionEnabled) {
            inputManager.SetUIDetectionEnable(isDetectionEnabled);
        }
    }

    /// <summary>
    /// The coroutine runs on this component, and after the delay it goes through Hide, so a window
    /// passed in is hidden as well.
    /// </summary>
    public void HidePopupDelay(UIPopupView popup, float delay) {
        StartCoroutine(HideWithDelay(popup, delay));
    }

    private IEnumerator HideWithDelay(UIPopupView popup, float delay) {
        yield return new WaitForSeconds(delay);
        Hide(popup);
    }

    ////////////////////////////////////////
    // EVENTS

    private void Update() {
        _closeOnThisFrame = false;

        // Repeats the HidePopup steps inline for only the list it pops from. With one common and
        // two window popups, the first Escape closes the common one, and later presses close the
        // window popups from the top.
        if (Input.GetKeyDown(KeyCode.Escape)) {
            if (_commonPopups.Count > 0) {
                UIPopupView popup = _commonPopups[_commonPopups.Count - 1];
                _commonPopups.Remove(popup);
                UpdateUIDetectionMode();

                UIPopupView prevPopup = popup.GetPrevPopup();
                popup.SetPrevPopup(null);

                popup.Hide();

                _closeOnThisFrame = true;

                if (prevPopup != null) {
                    ShowPopup(prevPopup);
                }
            } else if(_currentWindowPopups.Count > 0) {
                UIPopupView popup = _currentWindowPopups[_currentWindowPopups.Count - 1];
                _currentWindowPopups.Remove(popup);
                UpdateUIDetectionMode();

                UIPopupView prevPopup = popup.GetPrevPopup();
                popup.SetPrevPopup(null);

                popup.Hide();

                _closeOnThisFrame = true;

                if (prevPopup != null) {
                    ShowPopup(prevPopup);
                }
            }
        }

    }

    /// <summary>
    /// True only when no popup is listed and Escape did not close one during this frame's Update.
    /// </summary>
    public bool CanShowClosePopup() {
        return _currentWindowPopups.Count == 0 && _commonPopups.Count == 0 && _closeOnThisFrame == false;
    }
}
}
