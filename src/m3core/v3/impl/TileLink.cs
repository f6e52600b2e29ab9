/*
 * TileLink is a directed link to a target tile, holding a link type, an optional portal target and
 * per-pass flags.
 */
namespace m3core.v3.impl
{
	using m3core.v3.api;
	using m3core.v3.type;

	public class TileLink<T> : ITileLink<T>
	{
		public TypeLink _type;

		public TileLink(T tile)
		{
			this.tile = tile;
		}

		public TileLink(T tile, Direction dir)
		{
			this.tile = tile;
			this.direction = dir;
		}

		public TypeLink type
		{
			get { return _type; }
			set
			{
				_type = value;
			}
		}

		public T tile { get; set; }

		public T linkPortal { get; set; }

		public bool move { get; set; }

		public bool affect { get; set; }

		public bool enable { get; set; }

		public bool visible { get; set; }

		public Direction direction { get; set; }

		/// <summary>
		/// Clears only the pass flags; tile, type, direction, linkPortal and visible are kept.
		/// </summary>
		public void resetMarks()
		{
			move = false;
			affect = false;
			enable = false;
		}
	}
}
