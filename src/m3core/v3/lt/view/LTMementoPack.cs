using System.Collections.Generic;

namespace m3core.v3.lt.view
{
    /// <summary>
    /// The states of one seed-generator run, written by SeedGen and shown by LTMementoController.
    /// </summary>
    public class LTMementoPack
    {
        public List<LTMemento> list;

        public LTMementoPack()
        {
            list = new List<LTMemento>();
        }
    }
}
