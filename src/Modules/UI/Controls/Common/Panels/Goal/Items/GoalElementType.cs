/*
 * Numbers goal elements: six jar colors at 1–6, then JarTrogglehumper 7, Boots 8, Floor 9 and
 * Total 10.
 */
using UnityEngine;

namespace Modules.UI.Controls.Common.Panels.Goal.Items
{
    public enum GoalElementType
    {
        None = 0,

        JarBlue       = 1,
        JarGreen      = 2,
        JarOrange     = 3,
        JarPink       = 4,
        JarPurple     = 5,
        JarYellow     = 6,
        JarTrogglehumper = 7,
        Boots         = 8,
        Floor         = 9,
        /// <summary>
        /// ClearFloor is an alias of Floor, so both names have value 9, and ToString may return
        /// either one.
        /// </summary>
        ClearFloor    = Floor,

        Total         = 10,
    }
}
