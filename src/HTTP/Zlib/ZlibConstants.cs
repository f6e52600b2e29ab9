namespace HTTP.Zlib
{

	/// <summary>
	/// The compression level to be used when using a <c>CompressionMode</c>
	/// of <c>Compress</c>.
	/// </summary>
	public enum CompressionLevel // : int
	{
		/// <summary>
		/// A synonym for <see cref="LEVEL0_NONE">LEVEL0_NONE</see>.
		/// </summary>
		NONE = 0,

		/// <summary>
		/// None means that the data will be simply stored, with no change at
		/// all.
		/// </summary>

		LEVEL0_NONE = NONE,

		/// <summary>
		/// Same as BestSpeed 
		/// </summary>
		BEST_SPEED = 1,

		/// <summary>
		/// The fastest compression method, less compression (100% CPU overhead)
		/// </summary>

		LEVEL1_BEST_SPEED = BEST_SPEED,


		/// <summary>
		/// Levels 2 to 5 are plain numeric steps between BEST_SPEED (1) and DEFAULT (6). Unlike
		/// NONE, BEST_SPEED and DEFAULT, they have no second name.
		/// </summary>
		LEVEL2 = 2,

		LEVEL3 = 3,

		LEVEL4 = 4,

		LEVEL5 = 5,

		/// <summary>
		///  A synonym for <see cref="LEVEL6_DEFAULT">LEVEL6_DEFAULT</see>.
		/// </summary>

		DEFAULT = 6,
		
		/// <summary>
		/// The default compression level, with a good balance of speed and compression efficiency
		/// </summary>
		LEVEL6_DEFAULT = DEFAULT,



		/// <summary>
		/// Levels 7 and 8 sit between DEFAULT (6) and BEST_COMPRESSION (9). Higher levels trade
		/// more CPU time for smaller output.
		/// </summary>
		LEVEL7 = 7,

		LEVEL8 = 8,

		/// <summary>
		/// Same as BestCompression
		/// </summary>
		BEST_COMPRESSION = 9,

		/// <summary>
		/// The maximum compression level such as set by <c>zlibCompressionLevel.Z_BEST_COMPRESSION</c>.
		/// </summary>
		/// <remarks>
		///  (100% CPU overhead)
		/// </remarks>		
		LEVEL9_BEST_COMPRESSION = BEST_COMPRESSION,

    }

	/// <summary>
	/// The compression strategy to be used when using a <c>CompressionMode</c>
	/// of <c>Compress</c>.
	/// </summary>
	public enum CompressionStrategy  // : int
	{
		/// <summary>
		/// The default strategy is probably the best for normal data.
		/// </summary>
		DEFAULT = 0,
		
		/// <summary>
		/// The <c>Filtered</c> strategy is intended to be used most effectively with
		/// data produced by a filter or predictor.  By this definition, filtered
		/// data consists mostly of small values with a somewhat random
		/// distribution.  In this case, the compression algorithm is tuned to
		/// compress such data more effectively. Filtered data compresses mostly
		/// due to Huffman coding.
		/// </summary>
		FILTERED = 1,

		/// <summary>
		/// Using <c>HuffmanOnly</c> will force the compressor to do Huffman encoding
		/// only, with no string matching.
		/// </summary>
		HUFFMAN_ONLY = 2,
	}

	/// <summary>
	/// An enum to specify the direction of transcoding - whether to compress or
	/// decompress.
	/// </summary>
	public enum CompressionMode  // : int
	{
		/// <summary>
		/// Used to specify that the stream should compress the data.
		/// </summary>
		Compress = 0,

		/// <summary>
		/// Used to specify that the stream should decompress the data.
		/// </summary>
		Decompress = 1,
	}

	/// <summary>
	/// These flush modes and result codes carry zlib's own numeric values. Changing any of them
	/// would break code that compares against zlib results.
	/// </summary>
	public static class ZlibConstants
	{
		
		/// <summary>
		/// The Flush operation to apply when calling inflate.  
		/// </summary>
		public const int Z_NO_FLUSH = 0;

		
		/// <summary>
		/// The Flush operation to apply when calling inflate.  
		/// </summary>
		public const int Z_PARTIAL_FLUSH = 1;


		/// <summary>
		/// The Flush operation to apply when calling inflate.  
		/// </summary>
		public const int Z_SYNC_FLUSH = 2;


		/// <summary>
		/// The Flush operation to apply when calling inflate.  
		/// </summary>
		public const int Z_FULL_FLUSH = 3;


		/// <summary>
		/// The Flush operation to apply when calling   inflate.  
		/// </summary>
		public const int Z_FINISH = 4;

		/// <summary>
		/// The maximum number of window bits for the Deflate algorithm.
		/// </summary>

		public const int WINDOW_BITS_MAX = 15;
		

		/// <summary>
		/// The default number of window bits for the Deflate algorithm.
		/// </summary>

		public const int WINDOW_BITS_DEFAULT = 15;

		
		/// <summary>
		/// Result codes: zero and the positive codes report normal progress, and the negative codes
		/// report a failure. Test for failure with "&lt; 0" rather than "!= Z_OK", because
		/// Z_STREAM_END (1) and Z_NEED_DICT (2) are not errors.
		/// </summary>
		public const int Z_OK = 0;
		public const int Z_STREAM_END = 1;
		public const int Z_NEED_DICT = 2;
		public const int Z_STREAM_ERROR = -2;
		public const int Z_DATA_ERROR = -3;
		public const int Z_BUF_ERROR = -5;
	}


	/// <summary>
	/// Selects the framing around the deflate data: a zlib header and trailer, raw deflate with
	/// none, or gzip. The values only need to be distinct from each other.
	/// </summary>
	internal enum ZlibStreamFlavor { ZLIB = 1950, DEFLATE = 1951, GZIP = 1952 }
}
