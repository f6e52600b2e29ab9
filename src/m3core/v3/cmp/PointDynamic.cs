/*
 * Value pair of a step number and a target percentage; clone builds a new struct with the same two
 * values, and ToString prints both.
 */
namespace m3core.v3.cmp {
  public struct PointDynamic {

    public PointDynamic (int numberStep, double percentTarget) {
      this.numberStep = numberStep;
      this.percentTarget = percentTarget;
    }

    public int numberStep { get; set; }
    public double percentTarget { get; set; }

    public PointDynamic clone () {
      return new PointDynamic(numberStep, percentTarget);
    }

    public override string ToString () {
      return "[ numberSteps = " + numberStep + " , percentTarget = " + percentTarget + " ]";
    }
  }
}
