/*
 * Converts a core IElement into a GElement snapshot with its id, color, power, position and
 * property list, and deep-copies such snapshots.
 */
using System.Collections.Generic;
using m3core.v3.api;
using m3core.v3.cmp;
using m3core.v3.type;

namespace m3core.v3.game.api
{
  public class GElement
  {
    public GElement() 
    {
      this.properties = new List<GEProperty>();
    }

    public int id;
    public int color;
    public bool isCreate;

    public TypePower power;

    public PVector2 position;

    /// <summary>
    /// Reads currentProperty, so convertToGObject or Clone must have set it first.
    /// </summary>
    public TypeElement type { get { return this.currentProperty.type; } }
    public GEProperty currentProperty;
    public List<GEProperty> properties;

    public GEPath elementTrajectory;

    /// <summary>
    /// Null input gives null. Color 0 is kept as is, while other colors go through
    /// PaletteConfig.convertColorWithIndent. Position stays null unless the element has a parent
    /// with a position.
    /// </summary>
    public static GElement convertToGObject(IElement element)
    {
      if (element == null)
        return null;

      GElement output = new GElement();
      output.id = element.id;
      if (element.color == 0)
        output.color = element.color;
      else
        output.color = PaletteConfig.convertColorWithIndent(element.color);
      output.power = element.power;

      output.isCreate = element.create;
      if (element.parent != null)
      {
        if (element.parent.position != null)
          output.position = new PVector2(element.parent.position);
      }

      output.currentProperty = GEProperty.convertToGObject(element.property);

      foreach (EProperty property in element.properties)
      {
        output.properties.Add(GEProperty.convertToGObject(property));
      }

      return output;
    }
    
    /// <summary>
    /// Copies position, the current property and each listed property into new objects;
    /// elementTrajectory is left unset on the copy.
    /// </summary>
    public GElement Clone()
    {
      GElement output = new GElement();
      output.id = this.id;
      output.color = this.color;
      output.isCreate = this.isCreate;
      output.power = this.power;
      output.position = new PVector2(this.position);
      output.currentProperty = this.currentProperty.Clone();
      output.properties = new List<GEProperty>();
      for (int i = 0; i < this.properties.Count; ++i) 
      {
        output.properties.Add(this.properties[i].Clone());
      }
      
      return output;
    }
  }
}
