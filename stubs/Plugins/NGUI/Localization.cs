// Stand-in for NGUI's Localization: reads Resources/Languages/<language> (lines "Key = Value") and translates keys.
using UnityEngine;
using System.Collections.Generic;

public static class Localization
{
	private static string pLanguage = null;
	private static Dictionary<string, string> pDictionary = new Dictionary<string, string>();
	
	/// <summary>
	/// The current language. Setting it loads the file Languages/(language) from Resources; the first use
	/// without a setting loads English.
	/// </summary>
	public static string language
	{
		get
		{
			if(pLanguage == null)
			{
				language = "English";
			}
			return pLanguage;
		}
		set
		{
			pLanguage = value;
			Load(value);
		}
	}
	
	/// <summary>
	/// The translation of aKey in the current language, or aKey itself when it is unknown.
	/// </summary>
	public static string Get(string aKey)
	{
		if(pLanguage == null)
		{
			language = "English";
		}
		string pValue;
		if(aKey != null && pDictionary.TryGetValue(aKey, out pValue))
		{
			return pValue;
		}
		return aKey;
	}
	
	private static void Load(string aLanguage)
	{
		pDictionary.Clear();
		TextAsset pAsset = Resources.Load("Languages/" + aLanguage, typeof(TextAsset)) as TextAsset;
		if(pAsset == null)
		{
			Debug.LogWarning("Localization: no language file Languages/" + aLanguage);
			return;
		}
		string[] pLines = pAsset.text.Split('\n');
		foreach(string pLine in pLines)
		{
			int pEquals = pLine.IndexOf('=');
			if(pEquals <= 0)
			{
				continue;
			}
			string pKey = pLine.Substring(0, pEquals).Trim();
			string pValue = pLine.Substring(pEquals + 1).Trim();
			if(pKey.Length > 0)
			{
				pDictionary[pKey] = pValue;
			}
		}
	}
}
