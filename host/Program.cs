namespace Host
{
    // The start: registers the scenes, loads the first one and runs the frame loop.
    public static class Program
    {
        public static int Main(string[] args)
        {
            return 0;
        }
    }
}
