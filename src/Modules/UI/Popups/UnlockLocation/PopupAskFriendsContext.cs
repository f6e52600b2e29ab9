namespace Modules.UI.Popups.UnlockLocation
{
	/// <summary>
	/// What the ask-friends popup asks for: lives, keys (phizzwizards) or gifts.
	/// </summary>
	public enum PopupAskFriendsContext
	{
		AskLives = 0,
		AskPhizzwizard = 1,
		AskGifts = 2
	}
}
