using m3core.v3.api;
using m3core.v3.cmp;
using m3core.v3.type;
using System.Collections.Generic;

namespace m3core.v3.impl
{
    // ячейка поля, которая содержит ссылки на свои связанные ячейки
    // применяется для помечания возможных ходов
    public class BTile
    {
        // возможных направлений движения может быть: 8(квадратное поле), 6(шестиугольне 90), 8(шестиугольник 45)
        public List<ITileLink<BTile>> links { get; set; }

        // позиция в массиве
        public PVector2 pos { get; set; }

        // штрих-код
        public int number { get; set; }

        // конструкторы ****************************************************
        public BTile()
        {
            // (-1, -1) marks a tile with no position on the grid.
            pos = new PVector2(-1, -1);
            links = new List<ITileLink<BTile>>();
        }

        public BTile(int i, int j)
        {
            pos = new PVector2(i, j);
            links = new List<ITileLink<BTile>>();
        }
        // ***
    }
}
