/*
 * Pairs a friend's Facebook id with that friend's last unlocked level; the constructor sets both,
 * and both stay writable afterwards.
 */
namespace Modules.App.Services.Network.Response
{
	public class ResponseGetFriendLastUnlockedLevel
	{
		public ResponseGetFriendLastUnlockedLevel (string id, int level)
		{
			fbID = id;
			lastUnlockedLvl = level;
		}

		public string fbID { get; set; }
		public int lastUnlockedLvl { get; set; }
	}
}
