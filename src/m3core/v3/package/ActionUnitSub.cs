/*
 * Substrate part of an action unit: its modification type, points and substrate; score simply
 * returns numberPoint.
 */
using m3core.v3.game.api;
using m3core.v3.type;

namespace m3core.v3.cmp {
  public class ActionUnitSub {
    public TypeModified typeModified;
    public int numberPoint;
    public GSubstrate substrate;

    public int score {
      get { return numberPoint; }
    }
  }
}
