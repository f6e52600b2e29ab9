/*
 * Login reply carrying the player's numeric id and an access token.
 */
namespace Modules.App.Services.Network.Response
{
	public class ResponseLogin
	{
		public int id;
		public string access_token;
	}
}
