/*
 * GetLevelConfig writes level_id into the received config's numberLevel and returns that same
 * object.
 */
using m3core.v3.impl;

namespace Modules.App.Services.Network.Response
{
	public class ResponseLevel
	{
		public int level_id;

		public LevelConfig config;

		public LevelConfig GetLevelConfig()
		{
			config.numberLevel = level_id;
			return config;
		}
	}
}
