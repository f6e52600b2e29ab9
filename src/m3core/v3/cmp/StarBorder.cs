/*
 * A score threshold with a reached flag. checkStart sets complet when the score is at least
 * numberPoints, so a score of 1000 meets a threshold of 1000. Clone copies only the threshold and
 * leaves complet false.
 */
namespace m3core.v3.cmp {
  public class StarBorder {
    public bool complet;
    public int numberPoints;

    public StarBorder () {}

    public StarBorder (int numberPoints) {
      this.numberPoints = numberPoints;
    }


    public void reset () {
      complet = false;
    }

    public void checkStart (int score) {
      complet = score >= numberPoints;
    }

    public StarBorder Clone () {
      return new StarBorder(numberPoints);
    }

    public override string ToString () {
      return "StarBorder [ complet = " + complet + ",  numberPoints = " + numberPoints + " ]";
    }
  }
}
