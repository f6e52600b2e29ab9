/*
 * Achievement counters for the player, stored the same way as the player row: JSON of the public
 * fields, encoded with SQLEncode into data, and read back by Decode.
 */
using m3core.v3.game;
using System;
using Newtonsoft.Json;

namespace Modules.App.Services.SQLite.Wrap
{
    public class SqProgress
    {
        public SqProgress() { }

		[global::SQLite.PrimaryKey]
		public int id { get; set; }

		public byte[] data { get; set; }

		public bool completeDreamLevel;
		public int numberOfActionTheNet;
		public int numberOfActionColorBomb;
		public int numberScoreInALevel;
		public int numberOfActionTheSnozzcumber;
		public int numberOfRemovedStone;
		public int numberOfActionTheFrobbscottle;
		/// <summary>
		/// Clearing data first keeps the old blob out of the serialized text.
		/// </summary>
		public void Encode( SQLEncode encode )
		{
			data = null;
			var content = JsonConvert.SerializeObject( this );
			var bytes = encode.ToByte( content );
			data = encode.Encode( bytes, bytes.Length );
		}

		/// <summary>
		/// Returns a new instance rather than filling this one. It returns null for an empty blob
		/// or for decoded text that fails to parse.
		/// </summary>
		public SqProgress Decode( SQLEncode decode )
		{
            if ( data == null || data.Length == 0 )
            {
                return null;
            }

            var bytes = decode.Decode( data, data.Length );
			var content = decode.ToString( bytes );

            try
            {
                var progress = JsonConvert.DeserializeObject<SqProgress>( content );
                return progress;
            }
            catch (Exception )
            {
                return null;
            }
        }
    }
}
