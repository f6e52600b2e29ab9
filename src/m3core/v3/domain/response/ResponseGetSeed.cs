/*
 * Seed response. GetSeed copies the outer id and numeric type into the held SeedConfig and returns
 * that same object, not a copy.
 */
using m3core.v3.impl;
using m3core.v3.type;

namespace m3core.v3.domain.response {
    public class ResponseGetSeed {
        public int id;
        public int type;
        public int level_id;
        public SeedConfig seed;

        public SeedConfig GetSeed() {
            seed.id = this.id;
            this.seed.typeSID = (TypeSid)this.type;
            return seed;
        }
    }
}
