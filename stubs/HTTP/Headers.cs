// Stand-in for UnityHTTP's request headers: Set replaces a header's value.
using System.Collections.Generic;

namespace HTTP
{
    public class Headers
    {
        readonly Dictionary<string, string> values = new Dictionary<string, string>();

        public void Set(string name, string value)
        {
            values[name] = value;
        }

        internal IEnumerable<KeyValuePair<string, string>> All => values;
    }
}
