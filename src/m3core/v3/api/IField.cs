/*
 * Contract for the board as two grids, tiles for the shape and links and boxes for the content.
 * getTile(IBox) and getBox(ITile) convert between the grids. Lookups take either a PVector2 or an
 * (i, j) pair, and the Direction overloads take a position plus a direction.
 */
using System.Collections.Generic;
using m3core.v3.cmp;
using m3core.v3.type;

namespace m3core.v3.api
{
    /// <summary>
    /// The game field: a grid of tiles (the shape and links) and of boxes (the content).
    /// </summary>
    public interface IField
    {
        TypeField typeField { get; set; }

        PVector2 size { get; set; }

        ITile[,] tiles { get; set; }

        IBox[,] boxes { get; set; }

        void resetBoxes();

        /// <summary>
        /// The member name is kept exactly as declared, so implementations must match this
        /// spelling.
        /// </summary>
        void resetElemenetMarks();

        ITile getTile(IBox box);

        ITile getTile(PVector2 pos);

        ITile getTile(int i, int j);

        ITile getTile(PVector2 pos, Direction dir);

        ITile getTile(int i, int j, Direction dir);

        IBox getBox(ITile tile);

        IBox getBox(PVector2 pos);

        IBox getBox(int i, int j);

        void bindTiles();

        int[] getColorsState();

        Direction reverDirectionForRectField(Direction direction);

        PVector2 getPositionByDirectionRect(Direction direction, PVector2 pos);

        List<ITile> getInputTiles();

        List<ITile> getOutputTiles();

        bool isEmptyElement(ITile tile);

        bool isEmptyElement(PVector2 position);

        bool isEmptyElement(int i, int j);
    }
}
