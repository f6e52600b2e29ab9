/*
 * A per-step tuning record with a balance counted per color. adaptaionData pads a shorter balance
 * array to MAX_COLORS with zeros, so six entries become seven with the last one 0.
 */
using m3core.v3.type;

namespace m3core.v3.cmp {
  public class TuningStep {
    public TuningStepType type;
    public int numberStep;
    public float progress;
    public int numberMatches;
    public int[] colourBalance;

    public TuningStep () {}

    public void adaptaionData () {
      if (colourBalance.Length < PaletteConfig.MAX_COLORS) {
        int[] newBalance = new int[PaletteConfig.MAX_COLORS];

        for (int i = 0; i < colourBalance.Length; i++) {
          newBalance[i] = colourBalance[i];
        }

        colourBalance = newBalance;
      }
    }

    public TuningStep Clone () {
      // Pads this instance first, so the source is changed as well and the clone has at least
      // MAX_COLORS entries; the array is then copied element by element.
      adaptaionData();
      TuningStep clone = new TuningStep();
      clone.type = type;
      clone.numberStep = numberStep;
      clone.progress = progress;
      clone.numberMatches = numberMatches;
      clone.colourBalance = new int[colourBalance.Length];

      for (int i = 0; i < colourBalance.Length; i++) {
        clone.colourBalance[i] = colourBalance[i];
      }

      return clone;
    }
  }
}
