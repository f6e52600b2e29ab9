/*
 * Wraps a core tile link, keeping its type, direction and visibility plus the raw next tile, which
 * becomes a GTile only when read.
 */
using LTile = m3core.v3.api.ITile;
using LLink = m3core.v3.api.ITileLink<m3core.v3.api.ITile>;
using m3core.v3.type;

namespace m3core.v3.game.api
{
  public class GTileLink
  {
    public GTileLink(LTile tile)
    {
      this.nextTile = tile;
    }

    public bool visible;
    public TypeLink type;
    public Direction direction;
    private LTile nextTile;

    /// <summary>
    /// Converts the core tile anew on every read.
    /// </summary>
    public GTile tile { get { return GTile.convertToGObject(this.nextTile); } }

    public LTile getTile() { return this.nextTile; }

    public static GTileLink convertToGObject(LLink link)
    {
      if (link == null)
        return null;

      GTileLink output = new GTileLink(link.tile);
      output.type = link.type;
      output.direction = link.direction;

      // Only portal links take their visibility from the core link; every other link is marked
      // visible.
      if (link.type == TypeLink.PORTAL_IN || link.type == TypeLink.PORTAL_OUT)
      {
        output.visible = link.visible;
      } 
      else 
      {
        output.visible = true;
      }

      return output;
    }
  }
}
