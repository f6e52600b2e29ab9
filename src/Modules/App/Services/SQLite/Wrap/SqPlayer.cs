/*
 * Player state row: Newtonsoft serializes the object, public fields included, to JSON, and
 * SQLEncode turns that text into the data blob; Decode turns a stored blob back into a new
 * SqPlayer.
 */
using System;
using UnityEngine;
using Newtonsoft.Json;

namespace Modules.App.Services.SQLite.Wrap
{
    public class SqPlayer
    {
		[global::SQLite.PrimaryKey]
		public int id { get; set; }

		public byte[] data { get; set; }

		public int coins;
		public int lives;
		public int phizzwizard;
		public int powerUpNet;
		public int powerUpDreamTrumpet;
		public int powerUpSnozzcumber;
		public int powerUpFrobscottle;
		public int  powerUpCase;
		public int   lastCompleteLevel;
		public int lastUnlockLevel;
		public long timeToFullLifes;
		public long timeToUnlockLocation;
		public long timeToNextRating;
		public bool hasHookLife;
		public bool isRated;
		public bool isFreeCoinsShowed;


		/// <summary>
		/// data is nulled before serializing so the previous blob is not nested inside the new
		/// JSON.
		/// </summary>
		public void Encode(SQLEncode encode)
		{
			data = null;
			var content = JsonConvert.SerializeObject( this );
			var bytes = encode.ToByte( content );
			data = encode.Encode(bytes, bytes.Length);
        }

        /// <summary>
        /// Returns null when there is no blob or the decoded text is not valid JSON. The result is
        /// a new object whose data is null, because the blob was serialized without it.
        /// </summary>
        public SqPlayer Decode( SQLEncode decode )
		{
            if(data == null || data.Length == 0)
            {
                return null;
            }

            var bytes = decode.Decode( data, data.Length );
			var content = decode.ToString( bytes );


            try
            {
                var playerProgress = JsonConvert.DeserializeObject<SqPlayer>( content );
                return playerProgress;

            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
