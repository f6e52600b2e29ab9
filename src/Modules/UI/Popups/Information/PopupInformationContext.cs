namespace Modules.UI.Popups.Information
{
    /// <summary>
    /// The connection notice the information popup shows.
    /// </summary>
    public enum PopupInformationContext
    {
        Connected = 0,
        Disconnected = 1,
        Connecting = 2,
        CouldntConnect = 3,
        CouldntConnectFB = 4,
        NoInternet = 5,
        NoInternetStore = 6
    }
}
