using System.Collections.Generic;

namespace m3core.v3.cmp
{
    /// <summary>
    /// A value found by a pair of keys in either order (two boosters give one combo).
    /// </summary>
    public class KVPair<K, V>
    {
        public K key1;
        public K key2;
        public V value;

        public KVPair()
        {
        }

        public bool isKeysValid(K a, K b)
        {
            EqualityComparer<K> eq = EqualityComparer<K>.Default;
            return (eq.Equals(key1, a) && eq.Equals(key2, b)) || (eq.Equals(key1, b) && eq.Equals(key2, a));
        }
    }
}
