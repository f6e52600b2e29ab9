/*
 * Serializable record of one played step: its number and direction, the two step points, the match
 * type and a colors array.
 */
using System;
using m3core.v3.cmp;
using m3core.v3.type;

namespace m3core.v3.game.cmp
{
    [Serializable]
    public class GameHistoryState
    {
        public int numberStep;
        public Direction directionStep;
        public PVector2 stepPointA;
        public PVector2 stepPointB;
        public TypeActionPackage typeMatch;
        public int[] colors;

        public GameHistoryState() { }
    }
}
