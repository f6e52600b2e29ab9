namespace m3core.v3.cmp
{
    using m3core.v3.api;
    using m3core.v3.type;

    /// <summary>
    /// One cell of an MShapeStep mask, with per-cell checks and a relative position.
    /// </summary>
    public class MShapeItem
    {
        /// <summary>
        /// Side cells must be present and pass the checks but are not part of the matched pieces.
        /// </summary>
        public bool isSide;

        public bool isStartPoint;

        // проверка возможности свапа
        public bool isCheckSwap;
        // проверка цвета в фишке
        public bool isCheckColor;
        // проверка - можно ли фишку включить в фигуру
        public bool isCheckMatch;
        // проверка по силе фишки
        public TypePower checkPower;
        // проверка элемента по типу фишки
        public TypeElement checkType;

        // Направление куда встанет элемент после матча
        public Direction startDirection;


        public PVector2 position;


        public bool isValidItem(IBox box, int baseColor = 0, bool checkColor = true)
        {
            // TypePower.NONE and TypeElement.NONE turn their checks off.
            if (checkPower != TypePower.NONE && box.element.power != checkPower)
            {
                return false;
            }
            if (checkType != TypeElement.NONE && box.element.property.typeElement != checkType)
            {
                return false;
            }
            if (isCheckSwap && !box.element.property.swap)
            {
                return false;
            }
            if (isCheckMatch && !box.element.property.match)
            {
                return false;
            }
            // The color is compared only when both the caller and the item ask for it.
            if (checkColor && isCheckColor && box.element.color != baseColor)
            {
                return false;
            }
            return true;
        }
    }
}
