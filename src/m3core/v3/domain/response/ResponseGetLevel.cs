/*
 * Level response holding its ids and an already typed LevelConfig.
 */
using m3core.v3.impl;

namespace m3core.v3.domain.response {
    public class ResponseGetLevel {
        public int id { get; set; }
        public int level_id { get; set; }
        public LevelConfig config { get; set; }
    }
}
