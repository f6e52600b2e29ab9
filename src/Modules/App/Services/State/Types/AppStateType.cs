/*
 * Numbers app states, and each Loading value is one less than its paired state: LoadingMap is 3
 * and Map is 4.
 */
namespace Modules.App.Services.State.Types
{
    public enum AppStateType
    {
        None = 0,
        Preloader = 1,
        Menu = 2,

        LoadingMap = 3,
        Map = 4,

        LoadingInGame = 5,
        InGame = 6,

        TestSDK = 7,
        CheatsState = 8,
    }
}
