/*
 * Snapshots a core ITile with its id, position, type and links, and offers neighbour lookups by
 * link slot. Going by the property names, slots 0 to 7 are left, top, right, down, top-left,
 * top-right, down-right and down-left. A neighbour counts only when its link exists and its tile
 * is not HIDE; the getters then convert the linked core tile afresh on each call.
 */
using m3core.v3.api;
using m3core.v3.cmp;
using m3core.v3.type;

namespace m3core.v3.game.api
{
  public class GTile
  {
    public GTile() {}

    public int id;
    public PVector2 position;
    public TypeTile type;
    public GTileLink[] links;
    public bool isEmptyInner;

    /// <summary>
    /// These index links up to slot 7, so they need at least eight link slots.
    /// </summary>
    public bool hasTileLeft { get { return this.links[0] != null && this.links[0].getTile().typeTile != TypeTile.HIDE; } }
    public bool hasTileTop { get { return this.links[1] != null && this.links[1].getTile().typeTile != TypeTile.HIDE; } }
    public bool hasTileRight { get { return this.links[2] != null && this.links[2].getTile().typeTile != TypeTile.HIDE; } }
    public bool hasTileDown { get { return this.links[3] != null && this.links[3].getTile().typeTile != TypeTile.HIDE; } }

    public bool hasTileTopLeft { get { return this.links[4] != null && this.links[4].getTile().typeTile != TypeTile.HIDE; } }
    public bool hasTileTopRight { get { return this.links[5] != null && this.links[5].getTile().typeTile != TypeTile.HIDE; } }
    public bool hasTileDownRight { get { return this.links[6] != null && this.links[6].getTile().typeTile != TypeTile.HIDE; } }
    public bool hasTileDownLeft { get { return this.links[7] != null && this.links[7].getTile().typeTile != TypeTile.HIDE; } }
    public bool isEmpty { get { return this.type == TypeTile.HIDE; } }

    /// <summary>
    /// Each call builds a new GTile through GTileLink.tile, so two reads never return the same
    /// object.
    /// </summary>
    public GTile getTileLeft { get { return this.hasTileLeft ? this.links[0].tile : null; } }
    public GTile getTileTop { get { return this.hasTileTop ? this.links[1].tile : null;  } }
    public GTile getTileRight { get { return this.hasTileRight ? this.links[2].tile : null;  } }
    public GTile getTileDown { get { return this.hasTileDown ? this.links[3].tile : null;  } }

    public GTile getTileTopLeft { get { return this.hasTileTopLeft ? this.links[4].tile : null;  } }
    public GTile getTileTopRight { get { return this.hasTileTopRight ? this.links[5].tile : null;  } }
    public GTile getTileDownRight { get { return this.hasTileDownRight ? this.links[6].tile : null; } }
    public GTile getTileDownLeft { get { return this.hasTileDownLeft ? this.links[7].tile : null; } }

    /// <summary>
    /// Link slots keep their positions; a slot whose link or target tile is null stays null.
    /// </summary>
    public static GTile convertToGObject(ITile tile)
    {
      if (tile == null)
        return null;

      GTile output = new GTile();
      output.id = tile.id;
      output.isEmptyInner = tile.isInside;
      output.position = new PVector2(tile.position);
      output.type = tile.typeTile;
      output.links = new GTileLink[tile.links.Length];
      for (int i = 0; i < tile.links.Length; ++i)
      {
        ITileLink<ITile> link = tile.links[i];
        if (link != null && link.tile != null)
        {
          output.links[i] = GTileLink.convertToGObject(link);
        }
      }

      return output;
    }
  }
}
