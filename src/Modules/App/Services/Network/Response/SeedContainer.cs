/*
 * Wraps an already deserialized SeedConfig; getSeed copies seed_id onto it and returns the same
 * object.
 */
using System;
using m3core.v3.impl;

namespace Modules.App.Services.Network.Response
{
	[Serializable]
	public class SeedContainer
	{
		public int seed_id;
		public SeedConfig seed;



		public SeedConfig getSeed()
		{
			seed.id = seed_id;
			return seed;
		}
	}
}
