/*
 * Stores a game board as two parallel [i, j] arrays: tiles hold the layout and neighbour links,
 * and boxes hold the game elements. The constructor fills both arrays and then links neighbouring
 * tiles. Every coordinate lookup goes through isInBorder, so out-of-range or null input yields
 * null (or false) instead of an exception. Direction lookups and tile binding exist only for
 * TypeField.RECT. The hexagonal types get 6 link slots per tile but no bindings.
 */
using m3core.v3.api;
using m3core.v3.cmp;
using m3core.v3.type;
using System.Collections.Generic;

namespace m3core.v3.impl
{
    // игровое поле в массиве !
    public class Field : IField
    {
        // тип поля
        public TypeField    typeField { get; set; }
        // размеры поля
        public PVector2     size { get; set; }
        // массив тайлов/боксов
        public ITile[,]     tiles  { get; set; }
        /// <summary>
        /// boxes[i, j] and tiles[i, j] describe the same cell; getBox and getTile convert between
        /// them through the position.
        /// </summary>
        public IBox[,]      boxes  { get; set; }
        // ***

        public Field(TypeField typeField, PVector2 size)
        {
            this.typeField = typeField;
            this.size = new PVector2(size);
            this.tiles = new ITile[size.i, size.j];
            this.boxes = new IBox[size.i, size.j];
            // Boxes are built first, then tiles, then links, because bindTiles reads neighbours
            // from a fully filled tiles array.
            createBoxes();
            createTiles();
            bindTiles();
        }

        // пересоздать боксы (обнуляем всю игровую механику)
        public void resetBoxes()
        {
            // Only the boxes are recreated, so every element is dropped while the tiles and their
            // links stay as they are.
            createBoxes();
        }

        public void resetElemenetMarks()
        {
            for (int i = 0; i < size.i; i++)
            {
                for (int j = 0; j < size.j; j++)
                {
                    if (boxes[i, j] != null)
                    {
                        boxes[i, j].resetElementMarks();
                    }
                }
            }
        }

        // получить тайл<ячейку> по указанному боксу
        public ITile getTile(IBox box)
        {
            if (box == null)
            {
                return null;
            }
            return getTile(box.position);
        }

        public ITile getTile(PVector2 pos)
        {
            if (pos == null)
            {
                return null;
            }
            return getTile(pos.i, pos.j);
        }

        public ITile getTile(int i, int j)
        {
            // Each getTile and getBox overload ends in a check like this one, so a null box, a
            // null position, or coordinates outside 0..size-1 all return null.
            if (!isInBorder(i, j))
            {
                return null;
            }
            return tiles[i, j];
        }

        public ITile getTile(PVector2 pos, Direction dir)
        {
            return getTile(pos.i, pos.j, dir);
        }

        public ITile getTile(int i, int j, Direction dir)
        {
            // Only RECT resolves directions; every other field type returns null.
            switch(typeField)
            {
                case TypeField.RECT:
                    return getTileByRectDir(i, j, dir);
            }
            return null;
        }

        private ITile getTileByRectDir(int i, int j, Direction dir)
        {
            // DIR_0..DIR_3 are the orthogonal neighbours (j-1, i-1, j+1, i+1) and DIR_4..DIR_7 are
            // the diagonals; e.g. from (2, 3) DIR_5 gives (1, 4), and a neighbour beyond the
            // border comes back as null.
            switch (dir)
            {
                case Direction.DIR_0:
                    return getTile(i, j - 1);
                case Direction.DIR_1:
                    return getTile(i - 1, j);
                case Direction.DIR_2:
                    return getTile(i, j + 1);
                case Direction.DIR_3:
                    return getTile(i + 1, j);
                case Direction.DIR_4:
                    return getTile(i - 1, j - 1);
                case Direction.DIR_5:
                    return getTile(i - 1, j + 1);
                case Direction.DIR_6:
                    return getTile(i + 1, j + 1);
                case Direction.DIR_7:
                    return getTile(i + 1, j - 1);
            }
            return null;
        }

        // получить игровую ячейку по указанному тайлу / виртуальному боксу
        public IBox getBox(ITile tile)
        {
            if (tile == null)
            {
                return null;
            }
            return getBox(tile.position);
        }

        public IBox getBox(PVector2 pos)
        {
            if (pos == null)
            {
                return null;
            }
            return getBox(pos.i, pos.j);
        }

        public IBox getBox(int i, int j)
        {
            if (!isInBorder(i, j))
            {
                return null;
            }
            return boxes[i, j];
        }

        // связать тайлы в единую сетку
        public void bindTiles()
        {
            switch (typeField)
            {
                case TypeField.RECT:
                    bindTilesRect();
                    break;
                case TypeField.HEX_45H:
                    break;
                case TypeField.HEX_45L:
                    break;
                case TypeField.HEX_90H:
                    break;
                case TypeField.HEX_90L:
                    break;
            }
        }

        // получить цвета всех элементов 
        public int[] getColorsState()
        {
            // Cells are written row by row at index i * size.j + j, with -1 for an empty box; e.g.
            // on a 2×3 field box (1, 0) goes to index 3. box.element is read without a null check,
            // so every box must exist, which createBoxes ensures.
            int[] state = new int[size.i * size.j];
            
            int counter = 0;
            for (int i = 0; i < size.i; i++)
            {
                for (int j = 0; j < size.j; j++)
                {
                    IBox box = boxes[i, j];
                    if (box.element == null)
                    {
                        state[counter] = -1;
                    }
                    else
                    {
                        state[counter] = box.element.color;
                    }
                    counter++;
                }
            }
            return state;
        }

        #region methods Of Direction
        public Direction reverDirectionForRectField(Direction direction)
        {
            // Each direction maps to its opposite, so a link from A to B in direction d pairs with
            // the link from B to A in the result; an unrecognised value is returned unchanged.
            switch (direction)
            {
                case Direction.DIR_0: return Direction.DIR_2;
                case Direction.DIR_1: return Direction.DIR_3;
                case Direction.DIR_2: return Direction.DIR_0;
                case Direction.DIR_3: return Direction.DIR_1;
                case Direction.DIR_4: return Direction.DIR_6;
                case Direction.DIR_5: return Direction.DIR_7;
                case Direction.DIR_6: return Direction.DIR_4;
                case Direction.DIR_7: return Direction.DIR_5;
            }
            return direction;
        }
        public PVector2 getPositionByDirectionRect(Direction direction, PVector2 pos)
        {
            // Unlike getTile, this does no border check, so the shifted position can lie outside
            // the field.
            PVector2 newPos = new PVector2(pos);
            switch (direction)
            {
                case Direction.DIR_0: newPos.j--; break;
                case Direction.DIR_1: newPos.i--; break;
                case Direction.DIR_2: newPos.j++; break;
                case Direction.DIR_3: newPos.i++; break;
                case Direction.DIR_4: newPos.i--; newPos.j--; break;
                case Direction.DIR_5: newPos.i--; newPos.j++; break;
                case Direction.DIR_6: newPos.i++; newPos.j++; break;
                case Direction.DIR_7: newPos.i++; newPos.j--; break;
            }
            return newPos;
        }
        #endregion

        #region methods GET
        // получить список всех тайлов типа входов
        public List<ITile> getInputTiles()
        {
            // Both INPUT and INPUT_SPECIAL tiles count as inputs.
            return findTilesByType(TypeTile.INPUT , TypeTile.INPUT_SPECIAL);
        }

        // получить список всех тайлов типа выходов
        public List<ITile> getOutputTiles()
        {
            return findTilesByType(TypeTile.OUTPUT);
        }
        #endregion

        #region methods IS
        public bool isEmptyElement(ITile tile)
        {
            if (tile == null)
            {
                // A null tile or position, or a cell outside the field, counts as not empty, so a
                // missing cell is never treated as free space.
                return false;
            }
            return isEmptyElement(tile.position);
        }
        public bool isEmptyElement(PVector2 position)
        {
            if (position == null)
            {
                return false;
            }
            return isEmptyElement(position.i, position.j);
        }
        public bool isEmptyElement(int i, int j)
        {
            IBox box = getBox(i, j);
            if (box == null)
            {
                return false;
            }
            return box.element == null;
        }
        #endregion

        #region private
        // связать тайлы в единую сетку (квадрат)    
        private void bindTilesRect()
        {
            for (int i = 0; i < size.i; i++)
            {
                for (int j = 0; j < size.j; j++)
                {
                    ITile tile = tiles[i, j];
                    // Link slot k holds the neighbour in direction DIR_k, and border tiles receive
                    // null for directions that leave the field; e.g. on a field of at least 2×2,
                    // corner (0, 0) gets tiles only in slots 2, 3 and 6.
                    tile.setLink(getTile(i, j, Direction.DIR_0), 0);
                    tile.setLink(getTile(i, j, Direction.DIR_1), 1);
                    tile.setLink(getTile(i, j, Direction.DIR_2), 2);
                    tile.setLink(getTile(i, j, Direction.DIR_3), 3);
                    tile.setLink(getTile(i, j, Direction.DIR_4), 4);
                    tile.setLink(getTile(i, j, Direction.DIR_5), 5);
                    tile.setLink(getTile(i, j, Direction.DIR_6), 6);
                    tile.setLink(getTile(i, j, Direction.DIR_7), 7);
                }
            }
        }

        private bool isInBorder(PVector2 position)
        {
            return isInBorder(position.i, position.j);
        }

        private bool isInBorder(int i, int j)
        {
            // Bounds are half-open: valid i runs from 0 to size.i - 1, and valid j from 0 to
            // size.j - 1.
            return (i >= 0 && i < size.i && j >= 0 && j < size.j);
        }

        // создать массив ячеек
        private void createBoxes()
        {
            for (int i = 0; i < size.i; i++)
            {
                for (int j = 0; j < size.j; j++)
                {
                    boxes[i, j] = new Box(i, j);
                }
            }
        }

        // создать массив тайлов
        private void createTiles()
        {
            // Ids follow the same row-major order as getColorsState, so tile id i * size.j + j
            // matches that cell's index in the colour state.
            int numberLinks = getNumberLinks();
            int counter = 0;
            for (int i = 0; i < size.i; i++)
            {
                for (int j = 0; j < size.j; j++)
                {
                    tiles[i, j] = new Tile(i, j, numberLinks);
                    tiles[i, j].id = counter;
                    counter++;
                }
            }
        }

        // число связей ячейки для типа поля
        private int getNumberLinks()
        {
            switch (typeField)
            {
                case TypeField.RECT:
                    return 8;
                case TypeField.HEX_45H:
                case TypeField.HEX_45L:
                case TypeField.HEX_90H:
                case TypeField.HEX_90L:
                    return 6;
            }
            // Unrecognised field types fall back to 8 links, the same as RECT.
            return 8;
        }

        private List<ITile> findTilesByType(params TypeTile[] types)
        {
            List<ITile> result = new List<ITile>();
            for (int i = 0; i < size.i; i++)
            {
                for (int j = 0; j < size.j; j++)
                {
                    // Null tiles are skipped; the params array lets one call match several types,
                    // and results come back row by row.
                    if (tiles[i, j] != null && isValidType(tiles[i, j].typeTile, types))
                    {
                        result.Add(tiles[i, j]);
                    }
                }
            }
            return result;
        }

        private bool isValidType(TypeTile current, TypeTile[] validTypes)
        {

            foreach (TypeTile type in validTypes)
            {
                if (type == current)
                {
                    return true;
                }
            }
            return false;
        }
        #endregion
    }
}
