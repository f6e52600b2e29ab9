namespace m3core.v3.cmp
{
    /// <summary>
    /// What a level holds, counted for the view's pools. numberSubstrate and numberSand count the
    /// breaks at each layer left (index 0 = the last layer); numberPlague is [PLAGUE_BASE, PLAGUE].
    /// </summary>
    public class LevelDescription
    {
        public int numberTiles;
        public int numberGrabs;
        public int[] numberSubstrate = new int[3];
        public int numberStone;
        public int numberStopper;
        public int numberLocked;
        public int numberPortals;
        public int[] numberPlague = new int[2];
        public int[] numberSand = new int[3];

        public LevelDescription()
        {
        }
    }
}
