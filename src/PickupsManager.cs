/// <summary>
/// Pickups Manager.
/// This class creates the pickups within the track.
/// </summary>

using UnityEngine;

public class PickupsManager {

	/// <summary>
	/// Initialize, create all the pickups stored within the track
	/// </summary>
    public static void Initialize() {
        GameObject tParent = new GameObject(Data.track + "Pickups");

        // The scene is captured before any pickups are created, so the new copies, which reuse the
        // marker names, are not rescanned. A name containing both words produces both kinds of
        // pickup.
        GameObject[] tArray = (GameObject[])GameObject.FindObjectsOfType(typeof(GameObject));
        foreach (GameObject i in tArray) {
            if (i.name.Contains("PickupItem"))
                createPickupItem(i.transform.position, i.name, tParent);
            if (i.name.Contains("PickupRepair"))
                createPickupRepair(i.transform.position, i.name, tParent);
        }
    }

	/// <summary>
	/// Create a repair pickup
	/// </summary>
	/// <param name='aPosition'>
	/// A position.
	/// </param>
	/// <param name='aName'>
	/// A name.
	/// </param>
	/// <param name='parent'>
	/// Parent.
	/// </param>
    private static void createPickupRepair(Vector3 aPosition, string aName, GameObject parent) {
        RaycastHit hit = default(RaycastHit);
        // Casts straight down up to 20 units, hitting only layer 4 (Unity's Water layer). Markers
        // higher than that or not over water create nothing.
        if (Physics.Raycast(new Ray() { origin = aPosition, direction = Vector3.down }, out hit, 20.0f, 1 << 4)) {
            GameObject t = Loader.LoadGameObject("Shared", "Pickups/PickupRepair_Prefab");

            t.transform.parent = parent.transform;
            // Position must be set before Initialize below, which records the child's position as
            // the bob centre.
            t.transform.position = hit.point;

            t.name = aName;

            t.AddComponent<PickupRepair>().Initialize();
        }
    }

	/// <summary>
	/// Create a item pickup
	/// </summary>
	/// <param name='aPosition'>
	/// A position.
	/// </param>
	/// <param name='aName'>
	/// A name.
	/// </param>
	/// <param name='parent'>
	/// Parent.
	/// </param>
    private static void createPickupItem(Vector3 aPosition, string aName, GameObject parent) {
        RaycastHit hit = default(RaycastHit);
        // Casts down up to 20 units against layer 4 (Water) only. Markers that miss it are
        // skipped.
        if (Physics.Raycast(new Ray() { origin = aPosition, direction = Vector3.down }, out hit, 20.0f, 1 << 4)) {
            GameObject t = Loader.LoadGameObject("Shared", "Pickups/PickupItem_Prefab");

            t.transform.parent = parent.transform;
            // Set before Initialize, which stores the child's position as the bob centre.
            t.transform.position = hit.point;

            t.name = aName;

            t.AddComponent<PickupItem>().Initialize();
        }
    }
}
