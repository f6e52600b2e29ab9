/*
 * Message record with string id, recipient, sender, creation time and sender Facebook id.
 */
namespace Modules.App.Services.Network.Response
{
	public class ResponceMessage
	{
		public string id;
		public string to_player;
		public string from_player;
		public string created_at;
		public string from_player_fb_id;
	}
}
