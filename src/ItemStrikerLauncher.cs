using UnityEngine;

/// <summary>
/// Small fast missile fired in bursts: it keeps the shooter's velocity plus pSpeed along the aim,
/// raycasting one step ahead each frame, exploding on its first hit or after 1.5 seconds.
/// </summary>
public class ItemStrikerLauncher : MonoBehaviour
{
    private GameObject pRoot;
    private GameObject pRocket;
    private Vector3 pVelocity;
    private float pSpeed = 120.0f;
    private float pLifetime = 1.5f;

    public string originController = "NotSet";

    public void Initialize(Vector3 aSpawnPosition, Vector3 aDirection, string anOriginController, Rigidbody aRigidBody)
    {
        pRoot = transform.gameObject;
        // Reuses the rocket prefab, at half size.
        pRocket = pRoot.transform.FindChild("Rocket").gameObject;
        pRocket.transform.Rotate(Vector3.right, 180);
        pRocket.transform.localScale = pRocket.transform.localScale * 0.5f;
        pRocket.layer = 13;

        transform.position = aSpawnPosition;

        //Inertia
        // As with the grenade, the shooter's velocity is added, so the missile never falls behind
        // the jetski that fired it.
        pVelocity = aRigidBody.velocity + aDirection.normalized * pSpeed;
        transform.forward = pVelocity;

        // Striker missiles share the rocket counter for their names.
        ItemManager.itemRocketCount++;
        originController = anOriginController;
        gameObject.layer = 13;
        transform.name = "StrikerLauncher" + ItemManager.itemRocketCount;
    }

    void Update()
    {
        if (Data.pause) return;

        Vector3 lStep = pVelocity * Time.deltaTime;

        //Raycast forward
        Ray lRay;
        lRay = new Ray();
        lRay.origin = transform.position;
        lRay.direction = pVelocity.normalized;
        RaycastHit lHit;
        // Same mask as the rocket (layers 0, 10 and 11), one frame's travel ahead.
        if (Physics.Raycast(lRay, out lHit, lStep.magnitude, 3073))
        {
            JetskiScript lSki = lHit.collider.gameObject.GetComponent<JetskiScript>();

            if (lSki != null && lSki.controller.controllerName != originController && lSki.controller.controllerState != JetskiController.ControllerState.EQUIPTANK)
            {
                if (!lSki.controller.isFinished && originController == GameData.playerData[0].playerControllerName && !lSki.controller.pTankEquiped && !lSki.controller.pGotHit)
                {
                    Scripts.medalsManager.UpdateMedal(5, 1);
                }
            }
            transform.position = lHit.point;
            SpawnExplosion();
            DestroyImmediate(gameObject);
            return;
        }

        //Life
        pLifetime -= Time.deltaTime;

        if (pLifetime < 0)
        {
            SpawnExplosion();
            DestroyImmediate(gameObject);
            return;
        }

        transform.position = transform.position + lStep;
    }

    void SpawnExplosion()
    {
        AreaDamageManager.SpawnDamage(transform.position, TrackData.WeaponDamageStrikerLauncher, TrackData.WeaponRangeStrikerLauncher, originController);

        GameObject lExplosion = Loader.LoadGameObject("Shared", "Effects/RocketExplosion_PS");
        lExplosion.transform.position = transform.position;
        lExplosion.transform.localRotation = Quaternion.identity;
        Destroy(lExplosion, 1.5f);

        if (Scripts.levelScript.levelState != LevelScript.gameState.FINISHED)
        {
            Scripts.audioManager.PlaySFX3D("Effects/ExplosionSmall", lExplosion);
        }
    }
}
