using m3core.v3.api;
using m3core.v3.cmp;
using m3core.v3.type;

namespace m3core.v3.impl
{
    // ячейка поля, на которой можно делать игровые действия и хранить игровые объекты
    // под ячейкой подразумевается, что есть еще "тайл" (Tile) или "подложка" (Substrat)
    public class Box : IBox
    {
        /// <summary>
        /// The grid coordinates of this box; they match the tile at the same position in the Field.
        /// </summary>
        public PVector2 position { get; set; }

        // игровой элемент в клетке (взрослое дерево, молодое дерево, камень и т.д....)
        public IElement element { get; set; }
        // подложка (если ее нет, использовать null)
        public ISubstrate substrate { get; set; }

        // конструктор **********************
        public Box(int i, int j)
        {
            this.position = new PVector2(i, j);
        }

        public Box(PVector2 position)
        {
            // Copies the position so the caller's vector can change without moving the box.
            this.position = new PVector2(position);
        }

        // public methods ******************
        public void resetElementMarks()
        {
            if (element != null)
            {
                element.resetMarks();
            }
            if (substrate != null)
            {
                // Frees the substrate along with the element marks, so a cleared box is fully
                // available again.
                substrate.busy = false;
            }
        }

        public void updateBeginTrajectoryElement()
        {
            if(element != null)
            {
                element.updateBeginTrajectory();
            }
        }
        // ***
    }
}
