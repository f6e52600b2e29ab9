namespace Common.Utils
{
    public static class RandomUtils
    {
        /// <summary>
        /// Random integer from min to max; max itself is left out when exclusiveMax is true. Uses
        /// the engine's random state.
        /// </summary>
        public static int RandomInt(int min, int max, bool exclusiveMax)
        {
            return exclusiveMax
                ? UnityEngine.Random.Range(min, max)
                : UnityEngine.Random.Range(min, max + 1);
        }
    }
}
