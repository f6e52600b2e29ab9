/*
 * Database row for a level config, keyed by level number; the config is kept as JSON both in the
 * config string and as UTF-8 bytes in data.
 */
using m3core.v3.impl;
using Newtonsoft.Json;
using UnityEngine;

namespace Modules.App.Services.SQLite.Wrap
{
    public class SqLevel
    {
        [global::SQLite.PrimaryKey]
        public int levelId { get; set; }
        public byte[] data { get; set; }

        public SqLevel()
        {
        }

        public int id;
        public string config;

        /// <summary>
        /// id takes the config's own id, which is separate from the levelId key.
        /// </summary>
        public SqLevel(LevelConfig levelConfig)
        {
            id = levelConfig.id;
            this.levelId = levelConfig.numberLevel;
            config = JsonConvert.SerializeObject(levelConfig);
            data = System.Text.Encoding.UTF8.GetBytes(config);
        }

        /// <summary>
        /// Reads the config string when present and falls back to decoding data when config is
        /// null.
        /// </summary>
        public LevelConfig deserialize()
        {
            return JsonConvert.DeserializeObject<LevelConfig>( config ?? System.Text.Encoding.UTF8.GetString(data) );
        }

        
    }
}
