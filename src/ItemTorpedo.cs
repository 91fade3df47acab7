using UnityEngine;

/// <summary>
/// Torpedo that runs level along the water at pSpeed units per second, raycasting one step ahead
/// each frame, exploding on its first hit or after 3 seconds.
/// </summary>
public class ItemTorpedo : MonoBehaviour
{
    private GameObject pRoot;
    private GameObject pTorpedo;
    private float pSpeed = 100.0f;
    private float pLifetime = 3.0f;
    private float pRunHeight = 0.2f;

    public string originController = "NotSet";

    public void Initialize(Vector3 aSpawnPosition, Vector3 aDirection, string anOriginController)
    {
        pRoot = transform.gameObject;
        pTorpedo = pRoot.transform.FindChild("Torpedo").gameObject;
        pTorpedo.layer = 13;

        transform.position = aSpawnPosition;
        // Flattened so a pitching jetski still fires it level.
        transform.forward = new Vector3(aDirection.x, 0, aDirection.z);
        FollowWater();

        // Torpedoes share the rocket counter for their names.
        ItemManager.itemRocketCount++;
        originController = anOriginController;
        gameObject.layer = 13;
        transform.name = "Torpedo" + ItemManager.itemRocketCount;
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
        // The rocket's mask (layers 0, 10 and 11), one frame's travel ahead. Every hit explodes
        // at the hit point; damage comes from the area damage.
        if (Physics.Raycast(lRay, out lHit, lStep, 3073))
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

        transform.position = transform.position + transform.forward * lStep;
        FollowWater();
    }

    void FollowWater()
    {
        Ray lRay;
        lRay = new Ray();
        lRay.origin = transform.position + new Vector3(0.0f, 10, 0.0f);
        lRay.direction = Vector3.down;
        RaycastHit lHit;
        // Rides the surfaces the jetskis float on (layers 4 and 14), just above them, so the ray
        // ahead meets a rival at its hull; with none below, the height is kept.
        if (Physics.Raycast(lRay, out lHit, 200, 16400))
        {
            transform.position = new Vector3(transform.position.x, lHit.point.y + pRunHeight, transform.position.z);
        }
    }

    void SpawnExplosion()
    {
        // The owner is passed so AreaDamageManager skips the shooter.
        AreaDamageManager.SpawnDamage(transform.position, TrackData.WeaponDamageTorpedo, TrackData.WeaponRangeTorpedo, originController);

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
