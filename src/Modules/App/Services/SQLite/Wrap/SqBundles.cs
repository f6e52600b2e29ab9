/*
 * Keeps the bundle configuration string inside an encoded JSON blob in data; Encode serializes the
 * whole object into data, and Decode reverses that into a new instance.
 */
using System;
using Newtonsoft.Json;

namespace Modules.App.Services.SQLite.Wrap
{
    public class SqBundles
    {
		[global::SQLite.PrimaryKey]
		public int id { get; set; }

		public Byte[] data { get; set; }

		public string config;

		/// <summary>
		/// data is cleared first so the old blob is not serialized into the new one.
		/// </summary>
		public void Encode( SQLEncode encode )
		{
			data = null;
			var content = JsonConvert.SerializeObject( this );
			var bytes = encode.ToByte( content );
			data = encode.Encode( bytes, bytes.Length );
        }

		/// <summary>
		/// Returns null for an empty blob or unparsable JSON.
		/// </summary>
		public SqBundles Decode( SQLEncode decode )
		{
            if ( data == null || data.Length == 0)
            {
                return null;
            }
            var bytes = decode.Decode( data, data.Length );
			var content = decode.ToString(bytes);
            try
            {
                var sqBundles = JsonConvert.DeserializeObject<SqBundles>( content );
                return sqBundles;
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
