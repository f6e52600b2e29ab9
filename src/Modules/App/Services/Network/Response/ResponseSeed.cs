/*
 * Turns a server seed into a SeedConfig. The seed string is Base64-decoded to UTF-8 JSON and
 * deserialized with Newtonsoft, then seed_id and the given type are stamped onto the result. The
 * int overload only casts to TypeSid and delegates, so any int passes through unchecked.
 */
using System;
using Newtonsoft.Json;
using m3core.v3.impl;


namespace Modules.App.Services.Network.Response
{
	public class ResponseSeed
	{
		public int seed_id;
		public string seed;

		public SeedConfig ConvertToSeedObject(int type)
		{
			return ConvertToSeedObject((m3core.v3.type.TypeSid)type);
		}

		public SeedConfig ConvertToSeedObject(m3core.v3.type.TypeSid type)
		{
			var jsonData = GetJsonConfig(seed);
			var seedConfig = JsonConvert.DeserializeObject<SeedConfig>(jsonData);
			seedConfig.id = seed_id;
			seedConfig.typeSID = type;
			return seedConfig;
		}

		private string GetJsonConfig(string configBase64)
		{
			// Convert.FromBase64String throws on a null or malformed seed, so a bad payload
			// surfaces here rather than in deserialization.
			byte[] data = System.Convert.FromBase64String(configBase64);
			string decodedString = System.Text.Encoding.UTF8.GetString(data);
			return decodedString;
		}
	}
}
