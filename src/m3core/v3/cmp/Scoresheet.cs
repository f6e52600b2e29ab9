/*
 * Point tables keyed by match type and by element type. Each getter returns 0 when its table is
 * null, empty or lacks the key, so an unlisted type scores nothing.
 */
using System.Collections.Generic;

using m3core.v3.type;

namespace m3core.v3.cmp {
  public class Scoresheet {
    public Dictionary<TypeMatchMask, int> ssMatch { get; set; }
    public Dictionary<TypeElement, int> ssElements { get; set; }

    public Scoresheet () {
      ssMatch = new Dictionary<TypeMatchMask, int>();
      ssElements = new Dictionary<TypeElement, int>();
    }

    public int getPointForMatch (TypeMatchMask typeMatch) {
      if (ssMatch == null || ssMatch.Count == 0) {
        return 0;
      }

      if (ssMatch.ContainsKey(typeMatch)) {
        return ssMatch[typeMatch];
      }

      return 0;
    }

    public int getPointForElement (TypeElement typeElement) {
      if (ssElements == null || ssElements.Count == 0) {
        return 0;
      }

      if (ssElements.ContainsKey(typeElement)) {
        return ssElements[typeElement];
      }

      return 0;
    }
  }
}
