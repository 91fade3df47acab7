using UnityEngine;

// Loads shared assets by path; the bundle name is kept for the callers but everything comes from Resources.
public static class Loader
{
	/// <summary>
	/// An instance of the prefab at aPath (named "X(Clone)"), or null when there is no such prefab.
	/// </summary>
	public static GameObject LoadGameObject(string aBundle, string aPath)
	{
		Object lPrefab = Resources.Load(aPath);
		if(lPrefab == null)
		{
			return null;
		}
		return (GameObject)Object.Instantiate(lPrefab);
	}
	
	public static Material LoadMaterial(string aBundle, string aPath)
	{
		return (Material)Resources.Load(aPath, typeof(Material));
	}
}
