namespace m3core.v3.type
{
    public enum TypeTarget
    {
           /// <summary>
           /// Goal kinds that an ITarget can report through its type.
           /// </summary>
           NONE
         , HIGHT_SCORE
         , RECIPE
         , RECIPE_SPECIAL
         , CLEAR_FLOOR
         , STANDOFF
         // names of an older version, still used by some callers
         , COLLECTS = RECIPE, DEEPER = CLEAR_FLOOR
    }
}
