/*
 * Keeps a one-to-one pairing in two dictionaries, one per direction, and every method that changes
 * the map updates both together, so a lookup from either side finds the same pair.
 */
using System.Collections.Generic;

namespace Common.Tools.Collections.Dictionary
{
    /// <summary>
    /// One-to-one map that can be read and cleared from either side.
    /// </summary>
    public class BiDictionary<TFirst, TSecond>
    {
        #region Fields

        private readonly Dictionary<TFirst, TSecond> _firstToSecond = new Dictionary<TFirst, TSecond>();
        private readonly Dictionary<TSecond, TFirst> _secondToFirst = new Dictionary<TSecond, TFirst>();

        #endregion

        #region API methods

        /// <summary>
        /// A pair that already holds either value is dropped first, so the newest pair wins and
        /// the map stays one-to-one.
        /// </summary>
        public void Add(TFirst first, TSecond second)
        {
            // Clearing both sides first keeps Dictionary.Add from throwing on a repeated value:
            // after (1, "a"), adding (1, "b") drops 1 and "a" in the first call, then stores the
            // new pair.
            TryRemoveByFirst(first);
            TryRemoveBySecond(second);

            _firstToSecond.Add(first, second);
            _secondToFirst.Add(second, first);
        }

        public bool TryGetByFirst(TFirst first, out TSecond second)
        {
            return _firstToSecond.TryGetValue(first, out second);
        }

        public bool TryGetBySecond(TSecond second, out TFirst first)
        {
            return _secondToFirst.TryGetValue(second, out first);
        }

        /// <summary>
        /// False when the key is absent, leaving both sides unchanged.
        /// </summary>
        public bool TryRemoveByFirst(TFirst first)
        {
            TSecond second;
            if (!_firstToSecond.TryGetValue(first, out second))
            {
                return false;
            }

            // Both entries go together; the second value from the lookup above is the key of the
            // reverse entry.
            _firstToSecond.Remove(first);
            _secondToFirst.Remove(second);
            return true;
        }

        public bool TryRemoveBySecond(TSecond second)
        {
            TFirst first;
            if (!_secondToFirst.TryGetValue(second, out first))
            {
                return false;
            }

            _secondToFirst.Remove(second);
            _firstToSecond.Remove(first);
            return true;
        }

        #endregion
    }
}
