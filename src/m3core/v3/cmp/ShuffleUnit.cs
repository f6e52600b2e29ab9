/*
 * Records an element with a start and a finish position; ToString reads gElementA.position, so the
 * element must be set.
 */
using m3core.v3.game.api;
using m3core.v3.impl;
using m3core.v3.api;

namespace m3core.v3.cmp {
  public struct ShuffleUnit {
    public PVector2 startPos;
    public PVector2 finishPos;
    public GElement gElementA;

    public override string ToString () {
      return "[ start = " + startPos + " , finish = " + finishPos + " gelement = " + gElementA.position + "  ]";
    }
  }
}
