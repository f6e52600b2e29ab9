/*
 * Builds a JSPath that maps five config names to resource paths under GameData/core and returns
 * its JSON. The JSON wraps the entries in a single paths object.
 */
namespace m3core.v3.json {
	public class JSPathGenerator {
		// ------------------------------- Constructor ------------------------------ //
		public JSPathGenerator() {
		}
		
		// ------------------------------- Function ------------------------------ //
		public string generateJSPathJSON() {
			JSPath jsonPath = new JSPath();
			jsonPath.addPath("configMatchShape","GameData/core/configMatchShape");
			jsonPath.addPath("configMatchStep","GameData/core/configMatchStep");
			jsonPath.addPath("configBooster","GameData/core/configBooster");
			jsonPath.addPath("configElement","GameData/core/configElement");
			jsonPath.addPath("configConnector","GameData/core/configConnector");
			return jsonPath.serializerObject();
		}
	}
}
