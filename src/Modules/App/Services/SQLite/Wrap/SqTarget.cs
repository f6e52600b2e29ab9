/*
 * Star targets for a level: the first three star point thresholds as columns and the whole Target
 * as JSON in config, keyed by level id.
 */
using m3core.v3.impl;
using Newtonsoft.Json;

namespace Modules.App.Services.SQLite.Wrap
{
    public class SqTarget
    {
		[global::SQLite.PrimaryKey]
		public int levelID { get; set; }
		public byte[] data { get; set; }

		public string config { get; set; }

        public int scoreForOneStar { get; set; }
        public int scoreForTwoStar { get; set; }
        public int scoreForThreeStar { get; set; }

        public SqTarget()
        {

        }

        /// <summary>
        /// target.stars must have at least three entries; any further stars survive only in config.
        /// </summary>
        public SqTarget( int levelId, Target target )
        {
            this.levelID = levelId;
            this.scoreForOneStar = target.stars[0].numberPoints;
            this.scoreForTwoStar = target.stars[1].numberPoints;
            this.scoreForThreeStar = target.stars[2].numberPoints;

            config = JsonConvert.SerializeObject( target );
        }

        /// <summary>
        /// Rebuilds the target from config alone; the threshold columns are not read back.
        /// </summary>
        public Target GetTarget()
        {
            return JsonConvert.DeserializeObject<Target>( config );
        }
    }
}
