namespace m3core.v3.type
{
    public enum TypeTrSetting
    {
        /// <summary>
        /// Counter kinds kept in a goal's configuration list.
        /// </summary>
        NONE, USER_SCORE, SCORE, FLOOR, ELEMENT, UNION
    }
}
