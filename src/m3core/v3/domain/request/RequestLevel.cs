/*
 * Carries a level id and its raw config text as a request body.
 */
namespace m3core.v3.domain.request {
    public class RequestLevel {
        public int level_id { get; set; }
        public string config { get; set; }
    }
}
