namespace m3core.v3.api
{
    /// <summary>
    /// A floor layer under a box; numberLayer counts the layers left.
    /// </summary>
    public interface ISubstrate
    {
        int id { get; set; }

        int numberLayer { get; set; }

        /// <summary>
        /// A temporary mark: boosters write the mask number here.
        /// </summary>
        int number { get; set; }

        IBox parent { get; set; }

        bool busy { get; set; }
    }
}
