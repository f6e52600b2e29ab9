/*
 * Holds the app states assigned in the scene and keeps exactly one of them as the current state.
 * Activate stores the previous and new state, then deactivates the old one before activating the
 * new one. Each side is told the type of the other, or AppStateType.None when there is none.
 * ActivateWithDelay is only an iterator: it does nothing until a caller starts it as a coroutine.
 * OnDisable stops only coroutines that were started on this component.
 */
using System.Collections;
using Modules.App.Services.State.Types;
using Modules.States.Base;
using Modules.States.Loading;
using Modules.States.Map;
using Modules.States.Menu;
using Modules.States.Preloader;
using Modules.States.InGame;
using Modules.States.Test;
using UnityEngine;

namespace Modules.App.Services.State {
public class StateManager : MonoBehaviour {
    [SerializeField]
    private PreloaderState _preloaderState;

    [SerializeField]
    private MenuState _menuState;

    [SerializeField]
    private LoadingMapState _loadingMapState;

    [SerializeField]
    private MapState _mapState;

    [SerializeField]
    private LoadingInGameState _loadingInGameState;

    [SerializeField]
    private InGameState _inGameState;

    [SerializeField]
    private TestSDKState _testSDKState;

    [SerializeField]
    private CheatsState _cheatsState;

    private StateBase _previousState;
    private StateBase _currentState;

    public PreloaderState PreloaderState { get { return _preloaderState; } }
    public MenuState MenuState { get { return _menuState; } }
    public LoadingMapState LoadingMapState { get { return _loadingMapState; } }
    public MapState MapState { get { return _mapState; } }
    public LoadingInGameState LoadingInGameState { get { return _loadingInGameState; } }
    public InGameState InGameState { get { return _inGameState; } }
    public TestSDKState TestSDKState { get { return _testSDKState; } }
    public CheatsState CheatsState { get { return _cheatsState; } }


    private void OnDisable() {
        StopAllCoroutines();
    }

    /// <summary>
    /// The fields are assigned before either call so DeactivateState can report the new state's
    /// type and ActivateState the old one's. Passing the state that is already current deactivates
    /// and reactivates it, each naming its own type as the other side. Passing null deactivates the
    /// current state with next type None and activates nothing.
    /// </summary>
    public void Activate(StateBase state) {
        _previousState = _currentState;
        _currentState = state;

        DeactivateState(_previousState);
        ActivateState(_currentState);
    }

    /// <summary>
    /// Waits the delay in scaled game time, so a time scale of zero holds the switch back, and then
    /// runs the normal Activate sequence.
    /// </summary>
    public IEnumerator ActivateWithDelay(StateBase state, float delay) {
        yield return new WaitForSeconds(delay);
        Activate(state);
    }

    ////////////////////////////////////////
    // PRIVATE METHODS

    private void ActivateState(StateBase state) {
        if (state == null) {
            return;
        }

        // At this point _previousState already holds the state being left, so a first activation
        // reports None.
        var prevStateType = _previousState != null ? _previousState.StateType : AppStateType.None;
        state.Activate(prevStateType);
    }

    private void DeactivateState(StateBase state) {
        if (state == null) {
            return;
        }

        // _currentState was set before this call, so this is the incoming state's type, or None
        // when null was activated.
        var nextStateType = _currentState != null ? _currentState.StateType : AppStateType.None;
        state.Deactivate(nextStateType);
    }
}
}
