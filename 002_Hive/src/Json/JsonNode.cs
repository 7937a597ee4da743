using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Hive.Json
{
	/// <summary>
	/// A parsed JSON value; the parsing is Newtonsoft.Json's.
	/// </summary>
	public class JsonNode
	{
		private readonly JToken _token;

		private JsonNode(JToken token)
		{
			_token = token;
		}

		/// <summary>
		/// Returns null when the text is not JSON.
		/// </summary>
		public static JsonNode ParseJsonString(string json)
		{
			try
			{
				return new JsonNode(JToken.Parse(json));
			}
			catch (JsonException)
			{
				return null;
			}
		}

		/// <summary>
		/// The key/value pairs of an object; null for any other value.
		/// </summary>
		public IEnumerable<KeyValuePair<string, JsonNode>> AsObject => (_token as JObject)?.Properties().Select(p => new KeyValuePair<string, JsonNode>(p.Name, new JsonNode(p.Value))).ToArray();

		public int AsInt32 => _token.Value<int>();
	}
}
