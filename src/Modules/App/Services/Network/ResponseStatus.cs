/*
 * Integer status codes: 0 to 4 report local connection and Facebook outcomes, while 200, 400 and
 * 500 sit at HTTP-style values.
 */
namespace Modules.App.Services.Network
{
	public class ResponseStatus
	{
		public const int NOT_CONNECTION = 0;
		public const int RESPONSE_EXCEPTION = 1;
		public const int FB_CONNECTION_FAIL = 2;
		public const int FB_CANCEL = 3;
		public const int FB_USER_NOT_CONNECTED = 4;

		public const int RESPONSE_SUCCESS = 200;
		public const int BAD_REQUEST = 400;
		public const int RESPONSE_TIMEOUT = 500;
	}
}
