/*
 * One recorded move of an element: its direction, target position, the count of wait steps before
 * it, the tiles it leaves and enters, and any portal links used.
 */
using m3core.v3.api;
using m3core.v3.cmp;
using m3core.v3.game.api;
using m3core.v3.impl;
using m3core.v3.type;

namespace m3core.v3.cmp {
  public class Traffic {
    public bool isInputTraffic;
    public bool isPortalTraffic;
    public int offset;
    public PVector2 position;
    public Direction direction;
    public Direction invertDirection;

    public GTile fromTile;
    public GTile toTile;

    public GTileLink portalInputLink;
    public GTileLink portalOutputLink;

    public Traffic (Direction dir, PVector2 position) {
      offset = 0;
      direction = dir;
      this.position = position.Clone();
    }
  }
}
