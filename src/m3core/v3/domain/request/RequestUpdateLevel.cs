/*
 * Request to update a level by id with new config text, plus a LevelConfig object that is held
 * privately and reached only through its setter and getter.
 */
using m3core.v3.impl;

namespace m3core.v3.domain.request {
    public class RequestUpdateLevel {
        public int id { get; set; }
        public int level_id { get; set; }
        public string config { get; set; }

        private LevelConfig levelConfig { get; set; }

        public void SetLevelConfig(LevelConfig levelConfig) {
            this.levelConfig = levelConfig;
        }

        public LevelConfig GetLevelConfig() {
            return this.levelConfig;
        }
        
    }
}
