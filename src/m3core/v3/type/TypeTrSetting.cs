namespace m3core.v3.type
{
    public enum TypeTrSetting
    {
        /// <summary>
        /// Counter kinds kept in a goal's configuration list.
        /// </summary>
        NONE, USER_SCORE, SCORE, FLOOR, ELEMENT, UNION,
        // names of an older version, still used by some callers
        NEED_TO_COLLECTED = SCORE, TRAIN = ELEMENT
    }
}
