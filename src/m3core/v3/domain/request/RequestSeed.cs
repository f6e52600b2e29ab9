/*
 * Holds a seed string together with its type, level id and generator id.
 */
using m3core.v3.type;

namespace m3core.v3.domain.request {
    public class RequestSeed {
        public TypeSid type;
        public int level_id;
        public int seed_generator_id;
        public string seed;
    }
}
