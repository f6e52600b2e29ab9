/*
 * Reply to a Facebook link: player id, access token, coin balance, five booster counts and
 * phizzwizards.
 */
namespace Modules.App.Services.Network.Response
{
	public class ResponseSetFB
	{
		public int id;
		public string access_token;

		public int coins;
		public int humpty_booster;
		public int imelda_booster;
		public int jack_and_jill_booster;
		public int kitty_booster;
		public int kittens_booster;
		public int phizzwizards;
	}
}
