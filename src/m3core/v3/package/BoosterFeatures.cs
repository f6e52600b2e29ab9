/*
 * Describes a booster action: its center, power, action type, state and the positions it acts on.
 * isPerformers checks a position against that list using Equals; a null or empty list gives false.
 */
using m3core.v3.type;

namespace m3core.v3.cmp {
  public class BoosterFeatures {
    public int numberIteration;
    public PackageState packageState;
    public PVector2 centerAction;
    public TypePower power;
    public TypeActionPackage typeAction;
    public PVector2[] performers;

    public bool isPerformers (PVector2 pos){
      if (performers == null || performers.Length == 0) {
        return false;
      }

      for (int i = 0; i < performers.Length; i++) {
        if (performers[i].Equals(pos)) {
          return true;
        }
      }

      return false;
    }
  }
}
