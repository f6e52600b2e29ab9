/*
 * Turns field coordinates into world positions through _fieldModel.Grid. Single positions can be
 * given a fixed z, averaged over several coordinates or action units, measured as distances from a
 * cursor unit, or pushed to a tile's edge or corner by half the tile size. It also converts
 * between the core's Direction and GridDirection by shifting the enum value by one. Every lookup
 * reads the grid from the field model at call time.
 */
namespace Modules.Game.Core.Service.Grid
{
    using global::System.Collections.Generic;
    using m3core.v3.cmp;
    using m3core.v3.type;
    using Modules.Game.Core.Context;
    using Modules.Game.Core.Data.Objects.Grid.Base;
    using Modules.Game.Core.Data.Objects.Grid.Types;
    using Modules.Game.Core.Service.Base;
    using UnityEngine;

    public class GridService : ServiceBase
    {
        #region Constructors

        public GridService(GameContext gameContext) : base(gameContext) { }

        #endregion

        #region Public behaviours

        public Vector3 GetPosition(int posI, int posJ)
        {
            GridBase grid = _fieldModel.Grid;
            Vector3 result = grid.GetPositionByCoords(posI, posJ);

            return result;
        }

        public Vector3 GetPosition(PVector2 coord)
        {
            GridBase grid = _fieldModel.Grid;
            Vector3 result = grid.GetPositionByCoords(coord.i, coord.j);

            return result;
        }

        /// <summary>
        /// The offset and direction are handed to the grid, which does the shifting.
        /// </summary>
        public Vector3 GetPosition(PVector2 coord, int offset, GridDirection direction)
        {
            GridBase grid = _fieldModel.Grid;
            Vector3 result = grid.GetPositionByCoords(coord.i, coord.j, offset, direction);

            return result;
        }

        /// <summary>
        /// The z value replaces the grid's z after the lookup; x and y are kept.
        /// </summary>
        public Vector3 GetPosition(PVector2 coord, float z)
        {
            Vector3 result = GetPosition(coord);
            result.z = z;

            return result;
        }

        /// <summary>
        /// Arithmetic mean of the positions at the given z. Example: coords whose positions have x
        /// 0 and x 2 give x 1. An empty array divides zero by zero, giving NaN components.
        /// </summary>
        public Vector3 GetPosition(PVector2[] coords, float z)
        {
            Vector3 result = Vector3.zero;
            int count = coords.Length;
            for (int i = 0; i < count; i++)
            {
                result += GetPosition(coords[i], z);
            }

            result /= coords.Length;

            return result;
        }

        /// <summary>
        /// Same averaging over the units' getPosition coordinates; an empty list also gives NaN
        /// components.
        /// </summary>
        public Vector3 GetPosition(List<ActionUnit> packageUnits, float z)
        {
            Vector3 result = Vector3.zero;
            int count = packageUnits.Count;
            for (int i = 0; i < count; i++)
            {
                ActionUnit packageUnit = packageUnits[i];
                PVector2 position = packageUnit.getPosition;
                result += GetPosition(position, z);
            }

            result /= packageUnits.Count;

            return result;
        }

        /// <summary>
        /// result[i] is the world distance from packageUnits[i] to the cursor unit, all positions
        /// taken at the same z. The array keeps the list's order and length.
        /// </summary>
        public float[] GetDistance(List<ActionUnit> packageUnits, ActionUnit cursorUnit, float z)
        {
            PVector2 cursorPos = cursorUnit.getPosition;
            Vector3 cursorPosition = GetPosition(cursorPos, z);
            
            float[] result = new float[packageUnits.Count];
            for (int i = 0, count = packageUnits.Count; i < count; i++)
            {
                ActionUnit packageUnit = packageUnits[i];
                Vector3 unitPosition = _gridService.GetPosition(packageUnit.getPosition, z);
                result[i] = Vector3.Distance(unitPosition, cursorPosition);
            }

            return result;
        }

        public Vector3 GetBoundsPosition(PVector2 coord, GridDirection direction)
        {
            Vector3 result = GetBoundsPosition(coord.i, coord.j, direction);

            return result;
        }

        /// <summary>
        /// Moves the tile centre by TileHalfSize toward the side or corner named by direction.
        /// Example: centre (2, 3) with half size (0.5, 0.5) and UpLeft gives (1.5, 3.5). Any
        /// direction not listed below leaves the centre unchanged.
        /// </summary>
        public Vector3 GetBoundsPosition(int posI, int posJ, GridDirection direction)
        {
            Vector3 result = GetPosition(posI, posJ);
            GridBase grid = _fieldModel.Grid;
            Vector3 bound = grid.TileHalfSize;
            switch (direction)
            {
                case GridDirection.Left:
                {
                    result = new Vector3(result.x - bound.x, result.y, result.z);

                    break;
                }

                case GridDirection.Right:
                {
                    result = new Vector3(result.x + bound.x, result.y, result.z);

                    break;
                }

                case GridDirection.Up:
                {
                    result = new Vector3(result.x, result.y + bound.y, result.z);

                    break;
                }

                case GridDirection.Down:
                {
                    result = new Vector3(result.x, result.y - bound.y, result.z);

                    break;
                }

                case GridDirection.DownLeft:
                {
                    result = new Vector3(result.x - bound.x, result.y - bound.y, result.z);

                    break;
                }

                case GridDirection.DownRight:
                {
                    result = new Vector3(result.x + bound.x, result.y - bound.y, result.z);

                    break;
                }

                case GridDirection.UpLeft:
                {
                    result = new Vector3(result.x - bound.x, result.y + bound.y, result.z);

                    break;
                }

                case GridDirection.UpRight:
                {
                    result = new Vector3(result.x + bound.x, result.y + bound.y, result.z);

                    break;
                }
            }

            return result;
        }

        /// <summary>
        /// A GridDirection's underlying value is the Direction value plus one, so both enums must
        /// keep matching orders, offset by one. The overload below reverses this by subtracting
        /// one.
        /// </summary>
        public GridDirection GetDirection(Direction direction)
        {
            GridDirection result = (GridDirection)(((short)direction) + 1);

            return result;
        }

        public Direction GetDirection(GridDirection gridDirection)
        {
            Direction result = (Direction)(((short)gridDirection) - 1);

            return result;
        }

        /// <summary>
        /// Classifying a free vector is left to the grid; straightConstraints is passed through
        /// unchanged.
        /// </summary>
        public GridDirection GetDirection(Vector2 direction, bool straightConstraints)
        {
            GridBase grid = _fieldModel.Grid;
            GridDirection result = grid.GetDirection(direction, straightConstraints);

            return result;
        }

        #endregion
    }
}
