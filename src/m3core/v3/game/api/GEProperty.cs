/*
 * Holds an element property's type, id and layer as a plain copy detached from the core's
 * EProperty.
 */
using m3core.v3.type;

namespace m3core.v3.game.api
{
  public class GEProperty
  {
    public GEProperty() {}

    public TypeElement type { get; set; }

    public int id { get; set; }

    public int numberLayer { get; set; }

    public static GEProperty convertToGObject(m3core.v3.cmp.EProperty property)
    {
      GEProperty output = new GEProperty();
      output.id = property.id;
      output.type = property.typeElement;
      output.numberLayer = property.numberLayer;

      return output;
    }
    
    /// <summary>
    /// Field-by-field copy; the fields are an enum and two ints, so the copy shares nothing with
    /// the original.
    /// </summary>
    public GEProperty Clone() 
    {
      GEProperty output = new GEProperty();
      output.type = this.type;
      output.id = this.id;
      output.numberLayer = this.numberLayer;
      return output;
    }
  }
}
