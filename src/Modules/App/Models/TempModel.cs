/*
 * Shared scratch state for the session: the chosen level and config number, UI and tutorial flags,
 * selected powerups, the level target, popup contexts and the active location and environment
 * controllers. Every member is read and written from outside, with no logic here.
 */
using m3core.v3.api;
using m3core.v3.type;
using Modules.Environments;
using Modules.Locations;
using Modules.States.Map;
using Modules.UI.Popups.Information;
using Modules.UI.Popups.LevelTarget;
using Modules.UI.Popups.UnlockLocation;

namespace Modules.App.Models
{
    public class TempModel
    {
        public int LevelNumber;
        public int LevelConfigNumber;
        public bool IsTutorialEnabled;
        public bool IsSettingsOpened;
        public bool IsRateUsShowed;
        public bool IsRestartClicked;
        public bool IsBuySteps;

        public TypePower SelectedPowerup;
        public TypePower TutorialPowerup;
        public TypeTutorial TypeTutorial;

        public ITarget Target;

        public PopupLevelTargetContext PopupLevelTargetContext;
        public PopupAskFriendsContext PopupAskFriendsContext;
        public PopupInformationContext PopupFacebookStateContext;

        public MapStateContext _MapStateContext;

        public LocationController LocationController;
        public EnvironmentController EnvironmentController;

        /// <summary>
        /// Wraps the public field _MapStateContext, so writes through either name reach the same
        /// value.
        /// </summary>
        public MapStateContext MapStateContext
        {
            get { return _MapStateContext; }
            set { _MapStateContext = value; }
        }
    }
}
