// Stand-in for the MiniJSON library: JSON text to and from Dictionary<string,object> / List<object>,
// handed on to Newtonsoft.Json.
using System.IO;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace MiniJSON
{
	public static class Json
	{
		/// <summary>Objects become Dictionary&lt;string,object&gt;, arrays List&lt;object&gt;, numbers long or double; null on bad input.</summary>
		public static object Deserialize(string json)
		{
			if (json == null)
				return null;
			try
			{
				JsonTextReader reader = new JsonTextReader(new StringReader(json.TrimEnd('\0')));
				reader.DateParseHandling = DateParseHandling.None;
				return ToPlain(JToken.ReadFrom(reader));
			}
			catch (JsonException)
			{
				return null;
			}
		}

		public static string Serialize(object obj)
		{
			return JsonConvert.SerializeObject(obj);
		}

		static object ToPlain(JToken token)
		{
			switch (token.Type)
			{
				case JTokenType.Object:
					Dictionary<string, object> dict = new Dictionary<string, object>();
					foreach (JProperty p in ((JObject)token).Properties())
						dict[p.Name] = ToPlain(p.Value);
					return dict;
				case JTokenType.Array:
					List<object> list = new List<object>();
					foreach (JToken t in (JArray)token)
						list.Add(ToPlain(t));
					return list;
				case JTokenType.Null:
					return null;
				default:
					return ((JValue)token).Value;
			}
		}
	}
}
