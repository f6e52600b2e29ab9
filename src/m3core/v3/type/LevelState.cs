/*
 * States a level can be in, with NO_STATE as the zero default.
 */
namespace m3core.v3.type
{
    public enum LevelState
    {
        NO_STATE,
        COMPLETE,STILL_PLAYING,FAIL,FIREWORK,NO_MORE_MOVES
    }
}
