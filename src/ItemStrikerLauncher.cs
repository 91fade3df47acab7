using UnityEngine;

/// <summary>
/// Small fast missile fired in bursts: it keeps the shooter's velocity plus pSpeed along the aim,
/// raycasting one step ahead each frame, exploding on its first hit, on passing close to a rival,
/// or after 1.5 seconds.
/// </summary>
public class ItemStrikerLauncher : MonoBehaviour
{
    private GameObject pRoot;
    private GameObject pRocket;
    private Vector3 pVelocity;
    private float pSpeed = 120.0f;
    private float pLifetime = 1.5f;
    private float pFuseRange = 2.0f;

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

        float lStep = pVelocity.magnitude * Time.deltaTime;

        //Raycast forward
        Ray lRay;
        lRay = new Ray();
        lRay.origin = transform.position;
        lRay.direction = transform.forward;
        RaycastHit lHit;
        JetskiScript lSki = null;
        bool lExplode = false;
        // Same mask as the rocket (layers 0, 10 and 11), one frame's travel ahead.
        if (Physics.Raycast(lRay, out lHit, lStep, 3073))
        {
            lSki = lHit.collider.gameObject.GetComponent<JetskiScript>();
            transform.position = lHit.point;
            lExplode = true;
        }
        else
        {
            // A hull's collider is narrow, so a rival passed within pFuseRange of this frame's
            // travel counts as hit too.
            lSki = FindRivalInReach(lStep);
            lExplode = lSki != null;
        }

        if (lExplode)
        {
            if (lSki != null && lSki.controller.controllerName != originController && lSki.controller.controllerState != JetskiController.ControllerState.EQUIPTANK)
            {
                if (!lSki.controller.isFinished && originController == GameData.playerData[0].playerControllerName && !lSki.controller.pTankEquiped && !lSki.controller.pGotHit)
                {
                    Scripts.medalsManager.UpdateMedal(5, 1);
                }
            }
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

        transform.position = transform.position + transform.forward * lStep;
    }

    /// <summary>
    /// The first rival (not the owner, not in EQUIPTANK) within pFuseRange of the stretch the
    /// missile covers this frame; the missile moves to the point of that stretch nearest to it.
    /// </summary>
    JetskiScript FindRivalInReach(float aStep)
    {
        foreach (JetskiScript skiScript in TrackData.jetskiList)
        {
            if (skiScript.controller.controllerName != originController && skiScript.controller.controllerState != JetskiController.ControllerState.EQUIPTANK)
            {
                Vector3 lRival = skiScript.controller.transform.position;
                Vector3 lNearest = transform.position + transform.forward * Mathf.Clamp(Vector3.Dot(lRival - transform.position, transform.forward), 0, aStep);
                if (Vector3.Distance(lRival, lNearest) < pFuseRange)
                {
                    transform.position = lNearest;
                    return skiScript;
                }
            }
        }
        return null;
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
