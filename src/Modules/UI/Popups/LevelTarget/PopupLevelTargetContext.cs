namespace Modules.UI.Popups.LevelTarget
{
    /// <summary>
    /// Which face the level goal popup shows: before the level, or the result after it. The
    /// in-game state names the results LevelFail and LevelComplete, the popup's mediator
    /// LevelResultFail and LevelResultComplete; both names share one value.
    /// </summary>
    public enum PopupLevelTargetContext
    {
        PreLevel = 0,

        LevelResultFail = 1,
        LevelResultComplete = 2,

        LevelFail = LevelResultFail,
        LevelComplete = LevelResultComplete
    }
}
