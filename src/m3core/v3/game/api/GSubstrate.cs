/*
 * Copies a core ISubstrate's id, layer and tile position into a GSubstrate, and clones such
 * copies.
 */
using m3core.v3.api;
using m3core.v3.cmp;

namespace m3core.v3.game.api
{
  public class GSubstrate
  {
    public GSubstrate() {}

    public int id;
    public int numberLayer;
    public PVector2 position;

    /// <summary>
    /// Null gives null; position is set only when the substrate has a parent tile.
    /// </summary>
    public static GSubstrate convertToGObject(ISubstrate substrate)
    {
      if (substrate == null)
        return null;

      GSubstrate output = new GSubstrate();
      output.id = substrate.id;
      output.numberLayer = substrate.numberLayer;

      if (substrate.parent != null)
      {
        output.position = new PVector2(substrate.parent.position);
      }

      return output;
    }
    
    public GSubstrate Clone()
    {
      GSubstrate output = new GSubstrate();
      output.id = this.id;
      output.numberLayer = this.numberLayer;
      output.position = new PVector2(this.position);
      return output;
    }
  }
}
