/*
 * Request body naming a recipient player and an integer location for a sent key.
 */
namespace Modules.App.Services.Network.Request
{
	public class RequestSendKey
	{
		public string to_player;
		public int location;
	}
}
