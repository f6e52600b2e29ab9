/*
 * Pairs a board position with a Direction, one trajectory point.
 */
using m3core.v3.type;

namespace m3core.v3.game.api
{
  public class GDirection
  {
    public GDirection() {}

    public Direction direction;
    public m3core.v3.cmp.PVector2 position;
  }
}
