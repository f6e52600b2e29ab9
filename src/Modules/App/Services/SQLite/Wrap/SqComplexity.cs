/*
 * Stores, per level, the seed type expected for each seed number as a JSON int array built from a
 * server complexity response, and maps a seed number back to its type.
 */
using Modules.App.Services.Network.Response;
using Newtonsoft.Json;
using System;

namespace Modules.App.Services.SQLite.Wrap
{
    public class SqComplexity
    {
        [global::SQLite.PrimaryKey]
        public int levelId { get; set; }
        public Byte[] data { get; set; }

        public string complexity { get; set; }

        public SqComplexity() { }
        
        /// <summary>
        /// Needs at least one entry, because the key comes from the first entry's level_id; the
        /// types keep the response order.
        /// </summary>
        public SqComplexity( ResponseLevelComplexity[] responseComplexity )
        {
            levelId = responseComplexity[0].level_id;
            int[] complexity = new int[responseComplexity.Length];

            for( int i = 0; i < complexity.Length; i++ )
            {
                complexity[i] = responseComplexity[i].seed_type;
            }

            this.complexity = JsonConvert.SerializeObject( complexity );
        }

        /// <summary>
        /// number counts from 1, and the array is parsed again on every call.
        /// </summary>
        public int GetTypeSeed(int number)
        {
            var array = JsonConvert.DeserializeObject<int[]>( complexity );
            // Same wrap as seed selection: with 4 types, 5 gives the first type and 4 the last.
            number = number % array.Length;
            if ( number == 0 )
            {
                number = array.Length;
            }
            return array[number - 1];
        }
    }
}
