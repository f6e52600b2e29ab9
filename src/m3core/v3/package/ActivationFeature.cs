/*
 * Plain data holder that ties a package to its action, power and match types and to an iteration
 * count.
 */
using m3core.v3.game.api;
using m3core.v3.type;

namespace m3core.v3.cmp {
  public class ActivationFeature {
    public Package package;
    public bool recordScore;
    public int numberIteration;

    public TypeActionPackage packageType;
    public TypePower powerType;
    public TypeMatchShape matchType;
  }
}
