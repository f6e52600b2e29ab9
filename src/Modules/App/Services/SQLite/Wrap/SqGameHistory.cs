/*
 * Row recording one GameHistory, with level and seed ids as columns beside the full history as
 * JSON under an auto-increment key.
 */
using m3core.v3.game;
using Newtonsoft.Json;

namespace Modules.App.Services.SQLite.Wrap
{
    public class SqGameHistory
    {
        [global::SQLite.PrimaryKey]
        [global::SQLite.AutoIncrement]
        public int id { get; set; }

        public int levelId { get; set; }
        public int seedId { get; set; }
        public string history { get; set; }

        public SqGameHistory()
        {

        }

        /// <summary>
        /// levelId and seedId repeat values that are also inside the JSON; deserializeHistory
        /// rebuilds the history from the JSON only.
        /// </summary>
        public SqGameHistory(GameHistory history)
        {
            this.levelId = history.levelId;
            this.seedId = history.seedId;
            this.history = JsonConvert.SerializeObject( history );
        }

        public GameHistory deserializeHistory()
        {
            return JsonConvert.DeserializeObject<GameHistory>( history );
        }
    }
}
