
/*
 * Numbers map-state contexts from 1 to 5, and two aliases reuse values 1 and 2.
 */
namespace Modules.States.Map
{
    public enum MapStateContext
    {
        None = 0,

        MoveToNextLevel = 1,
        StayOnCurrentLevel = 2,

        OpenningLocation = 3,

        ScrollBack = 4,
        ScrollForward = 5,

        /// <summary>
        /// These aliases equal MoveToNextLevel and StayOnCurrentLevel, so a switch cannot list both
        /// names as separate cases.
        /// </summary>
        LevelUnlocked = MoveToNextLevel,
        LevelComplete = StayOnCurrentLevel
    }
}
