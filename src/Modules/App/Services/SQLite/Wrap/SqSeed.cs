/*
 * Seed config row keyed by the config's own id, with the full config as JSON and its type as an
 * int column that LoadLevelFromDB matches against complexity types.
 */
using m3core.v3.impl;
using Newtonsoft.Json;
using UnityEngine;

namespace Modules.App.Services.SQLite.Wrap
{
    public class SqSeed
    {
		/// <summary>
		/// The key comes from SeedConfig.id, so two seeds with the same id cannot both be stored,
		/// even for different levels.
		/// </summary>
		[global::SQLite.PrimaryKey]
		public int id { get; set; }

		public byte[] data { get; set; }

        public int type { get; set; }
        public int levelId { get; set; }
        public string config { get; set; }

        public SqSeed()
        {
        }

        /// <summary>
        /// Leaves levelId at 0; the two-argument form ties the seed to a level.
        /// </summary>
        public SqSeed(SeedConfig config)
        {
            this.id = config.id;
			this.type = (int)config.typeSID;
			this.config = JsonConvert.SerializeObject(config);
		}

        public SqSeed( int levelId, SeedConfig config )
        {
            this.id = config.id;
            this.levelId = levelId;
            this.type = (int)config.typeSID;
            this.config = JsonConvert.SerializeObject( config );
        }

        public SeedConfig deserialize()
        {
           return JsonConvert.DeserializeObject<SeedConfig>( config );
        }
    }
}
