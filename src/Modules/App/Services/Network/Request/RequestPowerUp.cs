/*
 * Request body carrying one integer count for each of five named boosters.
 */
namespace Modules.App.Services.Network.Request
{
	public class RequestPowerUp
	{
		public int imelda_booster;
		public int humpty_booster;
		public int kitty_booster;
		public int jack_and_jill_booster;
		public int kittens_booster;
	}
}
