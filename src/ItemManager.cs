/*
 * A static registry and factory for weapons and items. Each spawn method loads a prefab through
 * Loader, adds the matching behaviour script, calls its Initialize and, except for the saw,
 * parents the object under itemHolder. The static counters are incremented by the item scripts
 * themselves and only used to number object names. Initialize must be called before any spawn that
 * parents, because itemHolder is created there.
 */
using UnityEngine;

public class ItemManager {

    public static int itemRocketCount = 0;
    /// <summary>
    /// Used by ItemGrenade to number its names.
    /// </summary>
    public static int itemBalloonCount;
    public static int itemBlockCount;
    public static int itemTornadoCount;
    public static int itemBarrelCount;

    public static GameObject itemHolder;

    public static void Initialize()
    {
        itemHolder = new GameObject(Data.track + "Items");
        itemRocketCount = 0;
        itemBalloonCount = 0;
        itemBlockCount = 0;
        itemTornadoCount = 0;
    }

    //Items
    public static void spawnItemRocket(Vector3 aSpawnPosition, Vector3 aDirection, string anOriginController)
    {
        GameObject lItem = Loader.LoadGameObject("Shared", "Weapons/Rocket_Prefab");
        // Initialize runs before parenting, and setting Transform.parent keeps the world position,
        // so the position set there survives.
        lItem.AddComponent<ItemRocket>().Initialize(aSpawnPosition, aDirection, anOriginController);

        if (lItem != null) lItem.transform.parent = itemHolder.transform;
    }

    public static void spawnItemStrikerLauncher(Vector3 aSpawnPosition, Vector3 aDirection, string anOriginController, Rigidbody aRigidBody)
    {
        GameObject lItem = Loader.LoadGameObject("Shared", "Weapons/Rocket_Prefab");
        // Strikers use the rocket prefab but the ItemStrikerLauncher script.
        lItem.AddComponent<ItemStrikerLauncher>().Initialize(aSpawnPosition, aDirection, anOriginController, aRigidBody);

        if (lItem != null) lItem.transform.parent = itemHolder.transform;
    }

    public static void spawnItemBullet(Vector3 aSpawnPosition, Vector3 aDirection, string anOriginController)
    {
        GameObject lItem = Loader.LoadGameObject("Shared", "Weapons/Bullet_Prefab");
        lItem.AddComponent<ItemBullet>().Initialize(aSpawnPosition, aDirection, anOriginController);

        // If a bullet hits on spawn, its Initialize destroys it; Unity's null comparison then
        // makes lItem equal null, and the parenting is skipped.
        if (lItem != null) lItem.transform.parent = itemHolder.transform;
    }

    public static void spawnItemGrenade(Vector3 aSpawnPosition, Vector3 aDirection, string anOriginController, Rigidbody aRigidBody)
    {
        GameObject lItem = Loader.LoadGameObject("Shared", "Weapons/Grenade_Prefab");
        lItem.AddComponent<ItemGrenade>().Initialize(aSpawnPosition, aDirection, anOriginController, aRigidBody);

        if (lItem != null) lItem.transform.parent = itemHolder.transform;
    }
    public static void spawnItemSaw(GameObject aParent, float aLifeTime, string anOriginController)
    {
        GameObject lItem = Loader.LoadGameObject("Shared", "Weapons/Saw_Prefab");
        // The saw is not parented to itemHolder, because its Initialize parents it to aParent.
        lItem.AddComponent<ItemSaw>().Initialize(aParent, aLifeTime, anOriginController);
    }

    public static void spawnItemBarrel(Vector3 aSpawnPosition, Vector3 aVelocity, string anOriginController)
    {
        GameObject lItem = Loader.LoadGameObject("Shared", "Weapons/Barrel_Prefab");
        lItem.AddComponent<ItemBarrel>();
        lItem.GetComponent<ItemBarrel>().Initialize(aSpawnPosition, aVelocity, anOriginController);

        if (lItem != null) lItem.transform.parent = itemHolder.transform;
    }


    public static void spawnItemTorpedo(Vector3 aSpawnPosition, Vector3 aDirection, string anOriginController)
    {
        GameObject lItem = Loader.LoadGameObject("Shared", "Weapons/Torpedo_Prefab");
        // Torpedoes are lifted one unit before Initialize.
        lItem.AddComponent<ItemTorpedo>().Initialize(aSpawnPosition + Vector3.up, aDirection, anOriginController);

        if (lItem != null) lItem.transform.parent = itemHolder.transform;
    }

    public static void spawnItemTornado(Vector3 aSpawnPosition, string anOriginController)
    {
        GameObject lItem = Loader.LoadGameObject("Shared", "Items/ItemTornado_Prefab");
        lItem.AddComponent<ItemTornado>().Initialize(aSpawnPosition, anOriginController);

        if (lItem != null) lItem.transform.parent = itemHolder.transform;
    }
}
