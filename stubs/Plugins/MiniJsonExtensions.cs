// Stand-in for the MiniJSON plug-in: parses through Newtonsoft.Json into its shapes (objects to
// Hashtable, arrays to ArrayList, true/false to bool, numbers to double).
using System.Collections;
using Newtonsoft.Json.Linq;

public static class MiniJsonExtensions
{
	public static Hashtable hashtableFromJson(this string json)
	{
		return Convert(JToken.Parse(json)) as Hashtable;
	}

	public static ArrayList arrayListFromJson(this string json)
	{
		return Convert(JToken.Parse(json)) as ArrayList;
	}

	static object Convert(JToken token)
	{
		switch (token.Type)
		{
			case JTokenType.Object:
				var table = new Hashtable();
				foreach (JProperty property in ((JObject)token).Properties())
					table[property.Name] = Convert(property.Value);
				return table;
			case JTokenType.Array:
				var list = new ArrayList();
				foreach (JToken item in token)
					list.Add(Convert(item));
				return list;
			case JTokenType.Integer:
			case JTokenType.Float:
				return token.Value<double>();
			case JTokenType.Boolean:
				return token.Value<bool>();
			case JTokenType.Null:
				return null;
			default:
				return token.Value<string>();
		}
	}
}
