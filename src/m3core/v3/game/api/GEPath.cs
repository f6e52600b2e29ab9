/*
 * Turns a path of core tiles into GDirection points, each carrying the direction used to reach its
 * tile, and keeps the opposite of the first direction as directionResponse.
 */
using System.Collections.Generic;
using m3core.v3.cmp;
using m3core.v3.type;

namespace m3core.v3.game.api
{
  public class GEPath
  {
    public GEPath() {}

    public Direction directionResponse { get; set; }

    public GDirection[] trajectory { get; set; }

    /// <summary>
    /// The first point takes the direction of its tile's main link; each later point takes the
    /// direction of the link from the previous tile to it. A missing link leaves the enum's default
    /// value. An empty list gives an empty array and leaves directionResponse unchanged.
    /// </summary>
    public void setTrajectory(List<m3core.v3.api.ITile> mechanicalTrajectory)
    {
      this.trajectory = new GDirection[mechanicalTrajectory.Count];

      for (int i = 0; i < this.trajectory.Length; ++i)
      {
        this.trajectory[i] = new GDirection();
        this.trajectory[i].position = new PVector2(mechanicalTrajectory[i].position);

        if (i == 0)
        {
          m3core.v3.api.ITileLink<m3core.v3.api.ITile> link = mechanicalTrajectory[0].findMainLink();
          if (link != null)
            this.trajectory[i].direction = link.direction;
        }
        else
        {
          m3core.v3.api.ITile previous = mechanicalTrajectory[i - 1];
          m3core.v3.api.ITileLink<m3core.v3.api.ITile> link = previous.findLinkByTile(mechanicalTrajectory[i]);
          if (link != null)
            this.trajectory[i].direction = link.direction;
        }
      }

      if (mechanicalTrajectory.Count > 0)
      {
        this.directionResponse = this.revertDirection(this.trajectory[0].direction);
      }
    }

    /// <summary>
    /// Swaps 0 with 2, 1 with 3, 4 with 6 and 5 with 7; any other value, DIR_NON included, gives
    /// DIR_NON.
    /// </summary>
    private Direction revertDirection(Direction direction)
    {
      switch (direction)
      {
        case Direction.DIR_0:
          return Direction.DIR_2;
        case Direction.DIR_1:
          return Direction.DIR_3;
        case Direction.DIR_2:
          return Direction.DIR_0;
        case Direction.DIR_3:
          return Direction.DIR_1;

        case Direction.DIR_4:
          return Direction.DIR_6;
        case Direction.DIR_5:
          return Direction.DIR_7;
        case Direction.DIR_6:
          return Direction.DIR_4;
        case Direction.DIR_7:
          return Direction.DIR_5;
      }

      return Direction.DIR_NON;
    }
  }
}
