/*
 * Response body holding a list of Facebook id strings under fb_ids.
 */
using System.Collections.Generic;

namespace Modules.App.Services.Network.Response
{
	public class ResponceMessageLock
	{
		public List<string> fb_ids;
	}
}
