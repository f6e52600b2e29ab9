/*
 * Holds the key of the current memento and a list of statistic trees.
 */
using System.Collections.Generic;

namespace m3core.v3.game.cmp
{
    public class SGState
    {
        public SGState() { }
        public string keyCurrentMemento { get; set; }
        public List<SGStatisticTree> statistics { get; set; }
    }
}
