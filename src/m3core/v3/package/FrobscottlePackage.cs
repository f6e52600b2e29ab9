/*
 * A package whose units are grouped into three parts by their idx. createFrobscottleParts always
 * creates keys 0 to 2 with empty lists, even when there are no units. Each unit's idx must be 0, 1
 * or 2, or the dictionary lookup throws.
 */
using System.Collections.Generic;

namespace m3core.v3.cmp {
  public class FrobscottlePackage : Package {
    public const int NUMBER_PARTS = 3;

    public Dictionary<int, List<ActionUnit>> frobscottleParts;

    public FrobscottlePackage () {}

    public void createFrobscottleParts () {
      frobscottleParts = new Dictionary<int, List<ActionUnit>>();

      for (int i = 0; i < NUMBER_PARTS; i++) {
        frobscottleParts.Add(i, new List<ActionUnit>());
      }

      if (packageUnits == null || packageUnits.Count == 0) {
        return;
      }

      for (int i = 0; i < packageUnits.Count; i++) {
        frobscottleParts[packageUnits[i].idx].Add(packageUnits[i]);
      }
    }
  }
}
