/*
 * The forward raycast in Update decides on impact: any hit explodes the rocket with area damage
 * for originController, and only the medal check cares whether the target was an opponent jetski.
 * A separate trail effect follows the rocket and is released with a two-second delay when it
 * explodes, so the trail outlives the rocket. Physics collisions force the lifetime negative, so
 * the rocket explodes on its next Update and not in the collision callback.
 */
using UnityEngine;

/// <summary>
/// Rocket that raycasts one step ahead each frame and moves that step (pSpeed units a second),
/// exploding on its first hit or after 3 seconds.
/// </summary>
public class ItemRocket : MonoBehaviour
{
    private GameObject pRoot;
    private GameObject pRocket;
    private GameObject pRocketTrail;
    private float pSpeed = 200.0f;
    private float pLifetime = 3.0f;

    public string originController = "NotSet";

    public void Initialize(Vector3 aSpawnPosition, Vector3 aDirection, string anOriginController)
    {
        pRoot = transform.gameObject;
        pRocket = pRoot.transform.FindChild("Rocket").gameObject;

        // The visible child is turned 180 degrees about its right axis and put on layer 13 like
        // the root.
        pRocket.transform.Rotate(Vector3.right, 180);
        pRocket.layer = 13;

        transform.position = aSpawnPosition;
        transform.forward = aDirection;

        ItemManager.itemRocketCount++;
        originController = anOriginController;
        gameObject.layer = 13;
        transform.name = "Rocket" + ItemManager.itemRocketCount;

        //Trail
        pRocketTrail = Loader.LoadGameObject("Shared", "Effects/RocketTrail_PS");
        // Emission stays off until the first Update in which the rocket survives its raycast, so
        // the trail does not start at spawn.
        pRocketTrail.particleSystem.enableEmission = false;
        pRocketTrail.transform.position = transform.position;

        //SFX
        if (Scripts.levelScript.levelState != LevelScript.gameState.FINISHED)
        {
            Scripts.audioManager.PlaySFX3D("Weapons/RocketLoop", pRocket, "Loop");
        }
    }

    void Update()
    {
        if (Data.pause) return;

        float lStep = pSpeed * Time.deltaTime;

        //Raycast forward
        Ray lRay;
        lRay = new Ray();
        lRay.origin = transform.position;
        lRay.direction = transform.forward;
        RaycastHit lHit;
        // The step is the distance the rocket moves this frame, 200 × 0.02 = 4 units at 50 frames
        // a second, so the ray covers the whole move before it happens.
        if (Physics.Raycast(lRay, out lHit, lStep, 3073))
        {
            Debug.DrawLine(lRay.origin, lHit.point, Color.magenta);
            JetskiScript lSki = lHit.collider.gameObject.GetComponent<JetskiScript>();

            // Both branches explode the rocket; the checks only decide the medal.
            if (lSki != null && lSki.controller.controllerName != originController && lSki.controller.controllerState != JetskiController.ControllerState.EQUIPTANK)
            {
                if (!lSki.controller.isFinished && originController == GameData.playerData[0].playerControllerName && !lSki.controller.pTankEquiped && !lSki.controller.pGotHit)
                {
                    Scripts.medalsManager.UpdateMedal(5, 1);
                }
                SpawnExplosion();
            }
            else
            {
                SpawnExplosion();
            }
            DestroyImmediate(gameObject);
            return;
        }

        //Life
        pLifetime -= Time.deltaTime;

        //Trail effects
        pRocketTrail.transform.position = transform.position;
        // Emission is enabled again on every frame the rocket survives the raycast.
        pRocketTrail.particleSystem.enableEmission = true;

        if (pLifetime < 0)
        {
            SpawnExplosion();
            DestroyImmediate(gameObject);
            Destroy(pRocketTrail, 2);
            return;
        }
        else
        {
            transform.position = transform.position + transform.forward * lStep;
        }
    }

    void OnCollisionEnter(Collision collision)
    {
        // A lifetime of -100 moves the explosion to the next Update, where the raycast runs first
        // and may still explode on a hit.
        pLifetime = -100.0f;
    }

    void OnCollisionStay(Collision collision)
    {
        pLifetime = -100.0f;
    }
    void SpawnExplosion()
    {
        // Emission stops before the delayed destroy, so particles already emitted remain for up to
        // 2 seconds.
        pRocketTrail.particleSystem.enableEmission = false;
        Destroy(pRocketTrail, 2);
        // Damage and range come from TrackData; there is no separate direct-hit damage, so the
        // struck jetski is affected only through this area damage.
        AreaDamageManager.SpawnDamage(transform.position, TrackData.WeaponDamageRockets, TrackData.WeaponRangeRockets, originController);

        GameObject lExplosion = Loader.LoadGameObject("Shared", "Effects/RocketExplosion_PS");
        lExplosion.transform.position = transform.position;
        lExplosion.transform.localRotation = Quaternion.identity;
        Destroy(lExplosion, 1.5f);

        if (Scripts.levelScript.levelState != LevelScript.gameState.FINISHED)
        {
            Scripts.audioManager.PlaySFX3D("Effects/ExplodeRocket", lExplosion);
        }
    }
}
