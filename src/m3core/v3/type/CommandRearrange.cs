namespace m3core.v3.type
{
    public enum CommandRearrange
    {
        NO_COMMAND,
        CHANGE_TILE, // нормально меняем тайлы местами. 
        /// <summary>
        /// The element is wrapped and removed from the board into storage.
        /// </summary>
        FINAL // завернули элемент, он уходит на склад.
    }
}
