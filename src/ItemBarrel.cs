/*
 * A dropped barrel that floats on the surface found by a downward raycast, damps its horizontal
 * speed and explodes once its health drops below zero or a jetski other than its dropper comes
 * within 2 units. Initialize must run before the first Update, because it adds the Rigidbody, sets
 * pRoot and registers the barrel in TrackData.barrelList, all of which Update and FloatOnWater
 * rely on. Both explosion paths call SpawnExplosion, remove the barrel from the list and destroy
 * it immediately.
 */
using UnityEngine;

public class ItemBarrel : MonoBehaviour
{
    /// <summary>
    /// Only compared against zero; HitRocket sets it to -100 so that the next Update explodes the
    /// barrel.
    /// </summary>
    private float pHealth = 100;
    /// <summary>
    /// Recomputed every frame by FloatOnWater; a positive value means the barrel sits low enough to
    /// be pushed up.
    /// </summary>
    private float pFloatForceFactor;
    private float pGravity = 40.0f;

    private GameObject pRoot;

    public float pSoundDelay;

    public string originController = "NotSet";
    //Script Reference
    private ItemBarrel script;

    public void Initialize(Vector3 aSpawnPosition, Vector3 aVelocity, string anOriginController)
    {
        script = this;
        pRoot = transform.gameObject;

        transform.position = aSpawnPosition;

        ItemManager.itemBarrelCount++;
        originController = anOriginController;
        transform.name = "Barrel" + ItemManager.itemBarrelCount;

        //Movement
        pRoot.AddComponent<Rigidbody>();
        // The Rigidbody is added on the line above, so the velocity can only be set after that
        // call.
        pRoot.rigidbody.velocity = aVelocity;

        //Add to tracklist
        TrackData.barrelList.Add(script);

        //SFX
        if (Scripts.levelScript.levelState != LevelScript.gameState.FINISHED)
        {
            Scripts.audioManager.PlaySFX3D("Weapons/Barrel", transform.gameObject);
        }
    }

    void Update()
    {
        if (Data.pause) return;

        pSoundDelay -= Time.deltaTime;
        //InertiaDrag
        pRoot.rigidbody.velocity = new Vector3(pRoot.rigidbody.velocity.x * 0.9f, pRoot.rigidbody.velocity.y, pRoot.rigidbody.velocity.z * 0.9f);

        // Strictly below zero, so a health of exactly 0 does not explode; this path returns before
        // floating and the jetski scan, because the object is gone.
        if (pHealth < 0)
        {
            SpawnExplosion();

            //Clean up
            TrackData.barrelList.Remove(script);
            // The list entry is removed before the object is destroyed, so TrackData.barrelList
            // never holds a destroyed barrel.
            DestroyImmediate(gameObject);
            return;
        }

        //Level movement
        FloatOnWater();

        //Check JetskiList
        foreach (JetskiScript skiScript in TrackData.jetskiList)
        {
            // Only a jetski that did not drop the barrel and is not in the EQUIPTANK state
            // triggers it; the return after destruction also ends the loop, so at most one jetski
            // is hit per frame.
            if (skiScript.controller.controllerName != originController && skiScript.controller.controllerState != JetskiController.ControllerState.EQUIPTANK
                && Vector3.Distance(skiScript.controller.transform.position, transform.position) < 2.0f)
            {
                // The medal counts only when the local first player dropped the barrel and the
                // target has not finished, has no tank and was not already hit.
                if (!skiScript.controller.isFinished && originController == GameData.playerData[0].playerControllerName && !skiScript.controller.pTankEquiped && !skiScript.controller.pGotHit)
                {
                    Scripts.medalsManager.UpdateMedal(5, 1);
                }
                skiScript.controller.hitItemRocket();
                SpawnExplosion();

                //Clean up
                TrackData.barrelList.Remove(script);
                DestroyImmediate(gameObject);
                return;
            }
        }
    }

    public void HitRocket()
    {
        pHealth = -100.0f;
    }

    void FloatOnWater()
    {
        //Check distance to ground
        Ray lRay;
        lRay = new Ray();
        lRay.origin = transform.position + new Vector3(0.0f, 10, 0.0f);
        lRay.direction = Vector3.down;
        RaycastHit lHit;
        // The raycast result is not checked; on a miss lHit.point keeps its default of zero, so
        // the height is then measured from y = 0.
        Physics.Raycast(lRay, out lHit, 200, 16);
        Vector3 SourceHeight = transform.position + Vector3.up;

        // The factor is 5 when the point one unit above the barrel is level with the hit point,
        // and it falls by 5 per unit of height: 0.4 units above gives 5 - 0.4*5 = 3, while 1 unit
        // or more above gives 0 or less, so the else branch applies.
        pFloatForceFactor = 5.0f - ((SourceHeight.y - lHit.point.y) / 1.0f) * 5.0f;

        //Float
        if (pFloatForceFactor > 0)
        {
            //Move with speed of water
            float Force = Mathf.Min(pFloatForceFactor - rigidbody.velocity.y * 0.2f, 7);
            // Force is the factor minus 0.2 of the upward speed, capped at 7, so rising fast
            // weakens the push: a factor of 3 with an upward speed of 5 gives 3 - 1 = 2, an upward
            // force of 80 times the mass.
            rigidbody.AddForce(new Vector3(0.0f, pGravity * rigidbody.mass * Force, 0.0f));
            // Upward speed is clamped to 20, but only while the barrel is floating.
            if (rigidbody.velocity.y > 20)
            {
                rigidbody.velocity = new Vector3(rigidbody.velocity.x, 20, rigidbody.velocity.z);
            }
        }
        else
        {
            // Out of the water, a fixed downward force of pGravity times the mass is added every
            // frame.
            rigidbody.AddForce(new Vector3(0.0f, -pGravity * rigidbody.mass, 0.0f));
        }
    }

    void SpawnExplosion()
    {
        // Area damage is credited to originController, the same name Update uses to skip the
        // dropper.
        AreaDamageManager.SpawnDamage(transform.position, TrackData.WeaponDamageBarrel, TrackData.WeaponRangeBarrel, originController);

        GameObject lExplosion = Loader.LoadGameObject("Shared", "Effects/RocketExplosion_PS");
        lExplosion.transform.position = transform.position;
        lExplosion.transform.localRotation = Quaternion.identity;
        // The effect is removed after 1.5 seconds, and the explosion sound is played on that
        // effect object.
        Destroy(lExplosion, 1.5f);

        if (Scripts.levelScript.levelState != LevelScript.gameState.FINISHED)
        {
            Scripts.audioManager.PlaySFX3D("Effects/ExplosionSmall", lExplosion);
        }
    }
}
