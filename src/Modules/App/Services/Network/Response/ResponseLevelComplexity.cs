/*
 * Links a level id to a complexity id and a seed type, all integers.
 */
namespace Modules.App.Services.Network.Response
{
	public class ResponseLevelComplexity
	{
		public int seed_type;
		public int complexity_id;
		public int level_id;
	}
}
