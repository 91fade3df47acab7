/*
 * A grenade thrown as a physics body. Initialize adds a Rigidbody without Unity gravity and a
 * sphere collider, then gives it the thrower's velocity plus a forward-and-up push; Update applies
 * its own gravity and spins the visible child. It explodes through SpawnExplosion, which deals
 * area damage for originController, when a downward raycast finds ground less than 0.5 units below
 * or when it falls below y = -100.
 */
using UnityEngine;

public class ItemGrenade : MonoBehaviour
{
    private GameObject pRoot;
    private GameObject pGrenade;
    private Rigidbody pRigidBody;
    private float pSpeed = 80.0f;
    private float pGravity = 40.0f;
    /// <summary>
    /// -1 means no ground has been seen yet; after the first hit it keeps the last measured
    /// distance, even on frames whose raycast misses.
    /// </summary>
    private float pDistanceToGround = -1;

    public string originController = "NotSet";

    public void Initialize(Vector3 aSpawnPosition, Vector3 aDirection, string anOriginController, Rigidbody aRigidBody)
    {
        pRoot = transform.gameObject;
        pGrenade = pRoot.transform.FindChild("Grenade").gameObject;
        pGrenade.transform.localRotation = Quaternion.Euler(new Vector3(Random.Range(0.0f, 360.0f), Random.Range(0.0f, 360.0f), Random.Range(0.0f, 360.0f)));

        transform.position = aSpawnPosition + Vector3.up;
        transform.forward = aDirection;

        //Inertia
        pRoot.AddComponent<Rigidbody>();
        pRigidBody = gameObject.GetComponent<Rigidbody>();

        pRigidBody.interpolation = RigidbodyInterpolation.Interpolate;
        pRigidBody.freezeRotation = true;
        // Unity gravity is off, and Update adds pGravity times the mass downward instead.
        pRigidBody.useGravity = false;

        //Movement
        pRoot.AddComponent<SphereCollider>();

        Vector3 lForward = aRigidBody.gameObject.transform.forward;
        // The push uses the thrower's forward, not aDirection, which only sets this object's
        // facing: 60 to 79 units forward plus 17 up, since the int Random.Range excludes its upper
        // bound.
        Vector3 lTemp = lForward * Random.Range(60, 80) + new Vector3(0, 17, 0);
        Vector3 lProjectileInertia = (aRigidBody.velocity + lTemp);
        // VelocityChange ignores mass, so a thrower moving at 30 straight ahead with a roll of 70
        // gives a starting velocity of 100 forward and 17 up.
        pRigidBody.AddForce(lProjectileInertia, ForceMode.VelocityChange);

        // Grenades count with itemBalloonCount.
        ItemManager.itemBalloonCount++;
        originController = anOriginController;
        gameObject.layer = 13;
        transform.name = "Grenade" + ItemManager.itemBalloonCount;

        //SFX
        if (Scripts.levelScript.levelState != LevelScript.gameState.FINISHED)
        {
            // Random.Range(1, 4) picks one of three sounds, numbered 1 to 3.
            Scripts.audioManager.PlaySFX3D("Weapons/GrenadeLauncher" + Random.Range(1, 4), transform.gameObject);
        }
    }

    void Update()
    {
        if (Data.pause) return;

        pGrenade.transform.Rotate(10, 10, 10);

        //GENERIC MOVEMENT
        rigidbody.AddForce(new Vector3(0.0f, -pGravity * rigidbody.mass, 0.0f));

        //Hit track
        Ray lRay;
        lRay = new Ray();
        lRay.origin = transform.position;
        lRay.direction = Vector3.down;
        RaycastHit lHit;
        if (Physics.Raycast(lRay, out lHit, 20, 16))
        {
            pDistanceToGround = Vector3.Distance(lRay.origin, lHit.point);
        }

        // A missed raycast leaves lHit.point at zero, so this condition only passes on frames
        // whose raycast hit, even though pDistanceToGround keeps its old value.
        if (pDistanceToGround != -1 && pDistanceToGround < 0.5f && lHit.point != Vector3.zero)
        {
            SpawnExplosion();
            DestroyImmediate(gameObject);
            return;
        }

        //Kill if falling outside of track..
        if (transform.position.y < -100)
        {
            SpawnExplosion();
            DestroyImmediate(gameObject);
            return;
        }
    }

    void SpawnExplosion()
    {
        AreaDamageManager.SpawnDamage(transform.position, TrackData.WeaponDamageGrenade, TrackData.WeaponRangeGrenade, originController);

        GameObject lExplosion = Loader.LoadGameObject("Shared", "Effects/RocketExplosion_PS");
        lExplosion.transform.position = transform.position;
        lExplosion.transform.localRotation = Quaternion.identity;
        // The same effect and timing as the barrel explosion, but with grenade damage and range.
        Destroy(lExplosion, 1.5f);

        if (Scripts.levelScript.levelState != LevelScript.gameState.FINISHED)
        {
            Scripts.audioManager.PlaySFX3D("Effects/ExplosionSmall", lExplosion);
        }
    }
}
