namespace m3core.v3.cmp
{
    /// <summary>
    /// A floor under a tile of the level; number is its count of layers.
    /// </summary>
    public class SubstrateConfig
    {
        public PVector2 position;
        public int number;

        public SubstrateConfig()
        {
        }
    }
}
