// Stand-in for the JSONObject script (outside code Unity compiled with the game): only the members the game
// calls. A value holds its parsed JSON as LitJson's JsonData; parsing and writing are LitJson's.
using System.Collections.Generic;
using System.Globalization;
using LitJson;

public class JSONObject
{
	readonly JsonData m_Data;

	JSONObject(JsonData data) { m_Data = data; }

	/// <summary>Parses JSON text; text that is not JSON throws LitJson's JsonException.</summary>
	public JSONObject(string json) : this(JsonMapper.ToObject(json)) { }

	/// <summary>An object with the given fields, in the dictionary's order.</summary>
	public JSONObject(Dictionary<string, JSONObject> fields) : this(new JsonData())
	{
		m_Data.SetJsonType(JsonType.Object);
		foreach (KeyValuePair<string, JSONObject> f in fields) m_Data[f.Key] = f.Value == null ? null : f.Value.m_Data;
	}

	public static JSONObject Create(float val)
	{
		return new JSONObject(new JsonData(double.Parse(val.ToString("R", CultureInfo.InvariantCulture), CultureInfo.InvariantCulture)));
	}

	public static JSONObject Create(long val) { return new JSONObject(new JsonData(val)); }

	public static JSONObject CreateStringObject(string val) { return new JSONObject(new JsonData(val)); }

	/// <summary>Wraps a LitJson value (for the socket code); null stays null.</summary>
	internal static JSONObject FromJsonData(JsonData data) { return data == null ? null : new JSONObject(data); }

	/// <summary>The field of an object; null when this is not an object or has no such field, a JSON null field gives a null value.</summary>
	public JSONObject this[string key]
	{
		get { return m_Data != null && m_Data.IsObject && m_Data.ContainsKey(key) ? new JSONObject(m_Data[key]) : null; }
	}

	/// <summary>The text of a string value, else null.</summary>
	public string str { get { return m_Data != null && m_Data.IsString ? (string)m_Data : null; } }

	/// <summary>The number of a numeric value, else 0.</summary>
	public float n
	{
		get
		{
			if (m_Data == null) return 0f;
			if (m_Data.IsInt) return (int)m_Data;
			if (m_Data.IsLong) return (long)m_Data;
			return m_Data.IsDouble ? (float)(double)m_Data : 0f;
		}
	}

	public override string ToString() { return m_Data == null ? "null" : m_Data.ToJson(); }
}
