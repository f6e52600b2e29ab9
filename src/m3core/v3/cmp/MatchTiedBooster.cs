/*
 * Pairs a match mask type with the booster it yields; isMatch compares only the match type, by
 * equality.
 */
using m3core.v3.type;

namespace m3core.v3.cmp {
  public class MatchTiedBooster {
    public MatchTiedBooster () {}
    public MatchTiedBooster (TypeMatchMask typeMatch, TypePower booster) {
      this.typeMatch = typeMatch;
      this.booster = booster;
    }

    public TypeMatchMask typeMatch { get; set; }
    public TypePower booster { get; set; }

    public bool isMatch (TypeMatchMask typeMatch) {
      return this.typeMatch == typeMatch;
    }
  }
}
