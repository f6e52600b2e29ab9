/*
 * Keeps named paths in a string-to-string dictionary and turns the whole object into JSON, or
 * back, with Json.NET.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace m3core.v3.json {
	public class JSPath {
		// ------------------------------- Constructor ------------------------------ //
		public JSPath() {
			this.paths = new Dictionary<string,string>();
		}
		// ------------------------------- Inspector ------------------------------ //
		public Dictionary<string,string> paths { get; set; }
		
		// ------------------------------- Function ------------------------------ //
		public void addPath(string key, string value) {
			// Dictionary.Add throws when the key is already present, so each name can be added
			// only once.
			this.paths.Add(key, value);
		}
		
		public string getPath(string key) {
			if (this.paths.ContainsKey(key)) {
				return this.paths[key];
			}
			// An unknown key gives null instead of an exception.
			return null;
		}
		
		public string serializerObject() {
			return JsonConvert.SerializeObject(this);
		}
		
		public static JSPath deserializeObject(string config) {
			return JsonConvert.DeserializeObject<JSPath>(config);
		}
	}
}
