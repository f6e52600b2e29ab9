/*
 * Configuration for one level's seed run. hasExtraStep switches GResult and SGResult between
 * two-way and three-way type selection.
 */
using System.Collections.Generic;
using m3core.v3.cmp;

namespace m3core.v3.game.cmp
{
    public class SGConfigItem
    {
        public bool hasExtraStep;
        public int levelId;
        public int numberSeeds;
        public int limitation;
        public List<TuningStep> balance;
        public string[] strategyOfBot;

        public SGConfigItem()
        {
        }
    }
}
