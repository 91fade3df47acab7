// Stand-in for Unity's Resources: placeholder prefabs and text files from the Resources folder beside
// the program; art (audio clips, materials) is a blank placeholder named after its path.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Resources
    {
        static Dictionary<string, GameObject> sPrefabs = new Dictionary<string, GameObject>();

        static string Root { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }

        public static Object Load(string aPath) { return Load(aPath, typeof(Object)); }

        public static Object Load(string aPath, Type aType)
        {
            string lName = aPath.Substring(aPath.LastIndexOf('/') + 1);
            // Material and AudioClip requests succeed for any path, even one with no asset behind
            // it, while Unity returns null when nothing is found.
            if (aType == typeof(Material)) return new Material(lName);
            if (aType == typeof(AudioClip)) return new AudioClip(lName);
            if (aType == typeof(TextAsset))
            {
                string lFolder = Path.GetDirectoryName(Path.Combine(Root, aPath));
                string lFile = Directory.Exists(lFolder) ? Directory.GetFiles(lFolder, lName + ".*").FirstOrDefault() : null;
                return lFile == null ? null : new TextAsset(lName, File.ReadAllText(lFile));
            }
            GameObject lPrefab = LoadPrefab(aPath);
            if (lPrefab != null) return lPrefab;
            return aPath.StartsWith("Audio/") ? new AudioClip(lName) : null;
        }

        /// <summary>
        /// A prefab file: one line per object, leading tabs give the depth, "Name : Comp1, Comp2".
        /// The result is an asset, outside the scene, to be instantiated.
        /// </summary>
        static GameObject LoadPrefab(string aPath)
        {
            if (sPrefabs.TryGetValue(aPath, out GameObject lCached)) return lCached;
            string lFile = Path.Combine(Root, aPath + ".prefab");
            if (!File.Exists(lFile)) return null;
            List<Transform> lStack = new List<Transform>();
            GameObject lRoot = null;
            GameObject.sBuildingAsset = true;
            try
            {
                foreach (string lLine in File.ReadAllLines(lFile))
                {
                    if (lLine.Trim().Length == 0 || lLine.TrimStart().StartsWith("#")) continue;
                    int lDepth = lLine.Length - lLine.TrimStart('\t').Length;
                    string[] lParts = lLine.Trim().Split(':');
                    GameObject lObject = new GameObject(lParts[0].Trim());
                    if (lParts.Length > 1)
                        foreach (string lComponent in lParts[1].Split(','))
                            lObject.AddComponent(lComponent.Trim());
                    if (lDepth == 0) lRoot = lObject;
                    else lObject.transform.SetParentRaw(lStack[lDepth - 1]);
                    lStack.RemoveRange(lDepth, lStack.Count - lDepth);
                    lStack.Add(lObject.transform);
                }
            }
            finally { GameObject.sBuildingAsset = false; }
            sPrefabs[aPath] = lRoot;
            return lRoot;
        }
    }
}
