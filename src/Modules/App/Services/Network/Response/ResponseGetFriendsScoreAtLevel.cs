/*
 * One friend's score on one level, tagged with player, level and Facebook ids.
 */
namespace Modules.App.Services.Network.Response
{
	public class ResponseGetFriendsScoreAtLevel
	{
		public int player_id;
		public int level_id;
		public int score;
		public string fb_id;
	}
}
