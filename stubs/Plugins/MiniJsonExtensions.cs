// Stand-in for the MiniJSON extension helpers: JSON text <-> Hashtable (objects) and ArrayList (arrays)
// with numbers (int, long or double), bools, strings and null; parsing and writing are done by LitJson.
using System;
using System.Collections;
using LitJson;

public static class MiniJsonExtensions
{
	// Returns null when the text is empty or not a JSON object.
	public static Hashtable hashtableFromJson(this string json)
	{
		if (string.IsNullOrEmpty(json))
			return null;
		try
		{
			return FromJsonData(JsonMapper.ToObject(json)) as Hashtable;
		}
		catch (Exception e)
		{
			UnityEngine.Debug.LogError("hashtableFromJson: " + e.Message);
			return null;
		}
	}

	public static string toJson(this Hashtable table)
	{
		return Serialize(table);
	}

	// Objects become the dictionaries newObject makes and arrays the lists newArray makes: Hashtable and
	// ArrayList here, Dictionary<string, object> and List<object> for the Facebook helper.
	internal static object FromJsonData(JsonData data, Func<IDictionary> newObject = null, Func<IList> newArray = null)
	{
		if (data == null)
			return null;
		if (data.IsObject)
		{
			IDictionary table = newObject != null ? newObject() : new Hashtable();
			foreach (string key in data.Keys)
				table[key] = FromJsonData(data[key], newObject, newArray);
			return table;
		}
		if (data.IsArray)
		{
			IList list = newArray != null ? newArray() : new ArrayList();
			for (int i = 0; i < data.Count; i++)
				list.Add(FromJsonData(data[i], newObject, newArray));
			return list;
		}
		if (data.IsString) return (string)data;
		if (data.IsBoolean) return (bool)data;
		if (data.IsInt) return (int)data;
		if (data.IsLong) return (long)data;
		if (data.IsDouble) return (double)data;
		return null;
	}

	// Writes Hashtables and other dictionaries as objects, lists as arrays.
	internal static string Serialize(object value)
	{
		JsonWriter writer = new JsonWriter();
		Write(writer, value);
		return writer.ToString();
	}

	static void Write(JsonWriter w, object value)
	{
		if (value == null) w.Write((string)null);
		else if (value is string s) w.Write(s);
		else if (value is bool b) w.Write(b);
		else if (value is int i) w.Write(i);
		else if (value is long l) w.Write(l);
		else if (value is float f) w.Write((double)f);
		else if (value is double d) w.Write(d);
		else if (value is IDictionary dict)
		{
			w.WriteObjectStart();
			foreach (DictionaryEntry e in dict)
			{
				w.WritePropertyName(e.Key.ToString());
				Write(w, e.Value);
			}
			w.WriteObjectEnd();
		}
		else if (value is IEnumerable list)
		{
			w.WriteArrayStart();
			foreach (object item in list)
				Write(w, item);
			w.WriteArrayEnd();
		}
		else w.Write(value.ToString());
	}
}
