/*
 * Tile is one grid cell that holds its position and a fixed-size array of links to neighbouring
 * tiles, indexed by Direction value. TileConfig sets the type and fills the links, and the finder
 * methods look for main, portal or specific-tile links, some limited to the directions in
 * enabledLinks.
 */
namespace m3core.v3.impl
{
	using System.Collections.Generic;
	using m3core.v3.api;
	using m3core.v3.cmp;
	using m3core.v3.type;

	public class Tile : ITile
	{
		public Tile(int i, int j)
		{
			this.position = new PVector2(i, j);
		}

		/// <summary>
		/// Only the constructors that take numberLinks allocate the array; with the others, links
		/// stays null and setLink does nothing.
		/// </summary>
		public Tile(int i, int j, int numberLinks)
		{
			this.position = new PVector2(i, j);
			this.links = new ITileLink<ITile>[numberLinks];
		}

		public Tile(PVector2 position)
		{
			this.position = new PVector2(position);
		}

		public Tile(PVector2 position, int numberLinks)
		{
			this.position = new PVector2(position);
			this.links = new ITileLink<ITile>[numberLinks];
		}

		public int id { get; set; }

		public int idx { get; set; }

		public bool isInside { get; set; }

		public TypeTile typeTile { get; set; }

		public PVector2 position { get; set; }

		public List<Direction> enabledLinks { get; set; }

		public ITileLink<ITile>[] links { get; set; }

		public void setLink(ITile tile, int idx)
		{
			if (links == null) return;
			if (idx < 0) return;

			// A null tile leaves the slot unchanged instead of clearing it.
			if (tile != null)
			{
				ITileLink<ITile> link = new TileLink<ITile>(tile);
				link.direction = (Direction)idx;
				links[idx] = link;
			}
		}

		public void setLink(ITile tile, Direction direction)
		{
			setLink(tile, (int)direction);
		}

		public ITileLink<ITile> getLink(int idx)
		{
			if (idx < 0 || idx > links.Length - 1) return null;
			return links[idx];
		}

		public ITileLink<ITile> getLink(Direction direction)
		{
			return getLink((int)direction);
		}

		public void setConfigType(TileConfig config)
		{
			config.setType(this);
		}

		public void setConfig(IField field, TileConfig config)
		{
			if (config == null) return;
			
			// Clears the marks on existing links before the config writes the new ones.
			resetAllLinks();
			config.setLinks(field, this);
		}

		public ITileLink<ITile> findMainLink()
		{
			if (links == null) return null;

			foreach (var link in links)
			{
				if (link != null && link.type == TypeLink.MAIN) return link;
			}

			return null;
		}

		public ITileLink<ITile> findLinkByTile(ITile tile)
		{
			if (links == null || tile == null) return null;

			foreach (var link in links)
			{
				if (link == null || link.tile == null) continue;
				if (link.tile == tile) return link;
			}

			return null;
		}

		public ITileLink<ITile> findEnableLinkByTile(ITile tile)
		{
			if (links == null || tile == null || enabledLinks == null) return null;

			// Only directions listed in enabledLinks are searched, so a link in a slot that is not
			// enabled is not found.
			foreach (var dir in enabledLinks)
			{
				if (dir == Direction.DIR_NON) continue;
				if (links[(int)dir] == null) continue;
				if (links[(int)dir].tile == tile) return links[(int)dir];
			}

			return null;
		}

		private void resetAllLinks()
		{

			if (links != null)
			{
				foreach (var link in links)
				{
					if (link != null) link.resetMarks();
				}
			}
		}

		public List<ITileLink<ITile>> findPortalLinks()
		{
			if (links == null || enabledLinks == null) return null;

			var out_ = new List<ITileLink<ITile>>();

			for (int i = 0; i < links.Length; i++)
			{
				// Slot i is mapped through enabledLinks[i]; when the list is shorter than the
				// array, -1 is used.
				var dir = (Direction)(enabledLinks.Count <= i ? -1 : (int)enabledLinks[i]);

				if (dir == Direction.DIR_NON) continue;

				var l = links[(int)dir];
				if (l != null && l.type == TypeLink.PORTAL_IN) out_.Add(l);
			}

			return out_;
		}

		public ITileLink<ITile> findPortalLink()
		{
			if (links == null || enabledLinks == null) return null;

			// Scans every slot in array order, whether or not it is enabled, though enabledLinks
			// must still be non-null.
			for (int i = 0; i < links.Length; i++)
			{
				var link = links[i];
				if (link != null && link.type == TypeLink.PORTAL_IN) return link;
			}
			return null;
		}

		public ITileLink<ITile> findPortalSideLink()
		{
			if (links == null || enabledLinks == null) return null;

			for (int i = 0; i < links.Length; i++)
			{
				// Same enabled-order mapping as findPortalLinks, but returns the first PORTAL_IN
				// link found.
				var dir = (Direction)(enabledLinks.Count <= i ? -1 : (int)enabledLinks[i]);

				if (dir == Direction.DIR_NON) continue;

				var link = links[(int)dir];
				if (link != null && link.type == TypeLink.PORTAL_IN) return link;
			}
			return null;
		}
	}
}
