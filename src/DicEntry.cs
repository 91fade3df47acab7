using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.Json;

/// <summary>
/// One value of a data file: an object (d), a list (l), a string (s), a number (f and i) or a
/// bool (b). Each entry keeps the kind it was read or made as, and ToJson writes it back as that
/// kind: .i for ints, .f for floats.
/// </summary>
public class DicEntry
{
	private enum Kind { OBJECT, LIST, STRING, INT, FLOAT, BOOL }

	private Kind pKind = Kind.STRING;
	public DicDictionary d = null;
	public List<DicEntry> l = null;
	public string s = null;
	public float f = 0;
	public int i = 0;
	public bool b = false;

	public DicEntry()
	{
	}

	public DicEntry(string aString)
	{
		pKind = Kind.STRING;
		s = aString;
	}

	/// <summary>
	/// An int entry (f holds the same value).
	/// </summary>
	public DicEntry(int aInt)
	{
		pKind = Kind.INT;
		i = aInt;
		f = aInt;
	}

	/// <summary>
	/// Reads a whole JSON text into an entry tree; throws JsonException on malformed text.
	/// </summary>
	public static DicEntry Parse(string aJson)
	{
		using(JsonDocument pDocument = JsonDocument.Parse(aJson))
		{
			return FromElement(pDocument.RootElement);
		}
	}

	public string ToJson()
	{
		using(MemoryStream pStream = new MemoryStream())
		{
			JsonWriterOptions pOptions = new JsonWriterOptions();
			pOptions.Indented = true;
			using(Utf8JsonWriter pWriter = new Utf8JsonWriter(pStream, pOptions))
			{
				Write(pWriter);
			}
			return Encoding.UTF8.GetString(pStream.ToArray());
		}
	}

	private static DicEntry FromElement(JsonElement aElement)
	{
		DicEntry pEntry = new DicEntry();
		switch(aElement.ValueKind)
		{
			case JsonValueKind.Object:
				pEntry.pKind = Kind.OBJECT;
				pEntry.d = new DicDictionary();
				foreach(JsonProperty pProperty in aElement.EnumerateObject())
				{
					pEntry.d[pProperty.Name] = FromElement(pProperty.Value);
				}
				break;
			case JsonValueKind.Array:
				pEntry.pKind = Kind.LIST;
				pEntry.l = new List<DicEntry>();
				foreach(JsonElement pItem in aElement.EnumerateArray())
				{
					pEntry.l.Add(FromElement(pItem));
				}
				break;
			case JsonValueKind.Number:
				// "3" is an int, "3.0" or "3e0" a float; both fill f and i.
				string pRaw = aElement.GetRawText();
				bool pIsInt = pRaw.IndexOfAny(new char[] { '.', 'e', 'E' }) < 0 && aElement.TryGetInt32(out pEntry.i);
				pEntry.pKind = pIsInt ? Kind.INT : Kind.FLOAT;
				pEntry.f = aElement.GetSingle();
				if(!pIsInt)
				{
					pEntry.i = (int)pEntry.f;
				}
				break;
			case JsonValueKind.True:
			case JsonValueKind.False:
				pEntry.pKind = Kind.BOOL;
				pEntry.b = aElement.GetBoolean();
				break;
			case JsonValueKind.String:
				pEntry.s = aElement.GetString();
				break;
			// null stays a string entry with s null
		}
		return pEntry;
	}

	private void Write(Utf8JsonWriter aWriter)
	{
		switch(pKind)
		{
			case Kind.OBJECT:
				aWriter.WriteStartObject();
				if(d != null)
				{
					foreach(KeyValuePair<string, DicEntry> pPair in d)
					{
						aWriter.WritePropertyName(pPair.Key);
						pPair.Value.Write(aWriter);
					}
				}
				aWriter.WriteEndObject();
				break;
			case Kind.LIST:
				aWriter.WriteStartArray();
				if(l != null)
				{
					foreach(DicEntry pItem in l)
					{
						pItem.Write(aWriter);
					}
				}
				aWriter.WriteEndArray();
				break;
			case Kind.INT:
				aWriter.WriteNumberValue(i);
				break;
			case Kind.FLOAT:
				// Written with a decimal point so a whole float reads back as a float.
				string pText = f.ToString("R", CultureInfo.InvariantCulture);
				if(pText.IndexOfAny(new char[] { '.', 'E' }) < 0)
				{
					pText += ".0";
				}
				aWriter.WriteRawValue(pText);
				break;
			case Kind.BOOL:
				aWriter.WriteBooleanValue(b);
				break;
			default:
				aWriter.WriteStringValue(s);
				break;
		}
	}
}

/// <summary>
/// The object kind of DicEntry. Its string indexer answers null for a missing key instead of
/// throwing (only when reached through this type, not through a plain Dictionary reference).
/// </summary>
public class DicDictionary : Dictionary<string, DicEntry>
{
	public new DicEntry this[string aKey]
	{
		get
		{
			DicEntry pEntry;
			return TryGetValue(aKey, out pEntry) ? pEntry : null;
		}
		set
		{
			base[aKey] = value;
		}
	}
}
