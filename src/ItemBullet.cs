/*
 * A bullet that moves in straight steps along its forward axis and deals
 * TrackData.WeaponDamageBullet to the jetski or track object its raycast finds first, then
 * destroys itself. Initialize places the bullet ahead of the muzzle and tests that first gap, so a
 * hit can happen before any Update runs; Update then repeats the same test for each frame's step.
 * Any hit destroys the bullet, including a hit on the shooter's own jetski or on one in the
 * EQUIPTANK state, which then takes no damage.
 */
using UnityEngine;

/// <summary>
/// Hitscan bullet: each frame it raycasts one step ahead and jumps that step (pSpeed units a
/// second), living for at most 3 seconds.
/// </summary>
public class ItemBullet : MonoBehaviour
{
    private GameObject pRoot;
    private float pSpeed = 325.0f;
    private float pLifetime = 3.0f;

    public string originController = "NotSet";

    public void Initialize(Vector3 aSpawnPosition, Vector3 aDirection, string anOriginController)
    {
        pRoot = transform.gameObject;
        // Layer 13 is set before the raycast; it is set again below.
        pRoot.layer = 13;

        // Spawns 1.35 steps ahead (about 8.8 units at 50 frames a second), while the first hit
        // check below covers the way there from the muzzle, so close targets can still be hit.
        float lStep = pSpeed * Time.deltaTime * 1.35f;
        transform.position = aSpawnPosition + aDirection * lStep;
        transform.forward = aDirection;

        // Bullets share the rocket counter, so bullet and rocket names are numbered in one
        // sequence.
        ItemManager.itemRocketCount++;
        originController = anOriginController;
        gameObject.layer = 13;
        transform.name = "Bullet" + ItemManager.itemRocketCount;

        RaycastHit hit;
        // The check starts at aSpawnPosition, not at the new position, and covers exactly lStep;
        // the layer mask is the same one Update uses.
        if (Physics.Raycast(new Ray(aSpawnPosition, transform.forward), out hit, lStep, 3073))
        {
            JetskiScript lSki = hit.collider.gameObject.GetComponent<JetskiScript>();

            if (lSki != null && lSki.controller.controllerName != originController && lSki.controller.controllerState != JetskiController.ControllerState.EQUIPTANK)
            {
                if (!lSki.controller.isFinished && originController == GameData.playerData[0].playerControllerName && !lSki.controller.pTankEquiped && !lSki.controller.pGotHit)
                {
                    Scripts.medalsManager.UpdateMedal(5, 1);
                }

                lSki.controller.hitGeneric(TrackData.WeaponDamageBullet);

                DestroyImmediate(gameObject);
                return;
            }
            else
            {
                // Any other hit, including the shooter's own jetski, ends the bullet; only a
                // TrackObject on the hit collider takes damage.
                TrackObject lTrackObject = hit.collider.gameObject.GetComponent<TrackObject>();
                if (lTrackObject != null)
                {
                    lTrackObject.Hit(TrackData.WeaponDamageBullet);
                }
                DestroyImmediate(gameObject);
            }
            return;
        }
    }

    void Update()
    {
        if (Data.pause) return;

        // Lifetime only runs down while the game is unpaused, because the pause check returns
        // first.
        pLifetime -= Time.deltaTime;


        if (pLifetime < 0)
        {
            DestroyImmediate(gameObject);
            return;
        }

        if (Data.pause) return;

        // At 60 frames a second one step is 325/60 ≈ 5.4 units, and the ray covers exactly that
        // distance before the move, so no gap is skipped.
        float lStep = pSpeed * Time.deltaTime;

        //Raycast forward
        RaycastHit hit;
        if (Physics.Raycast(new Ray(transform.position, transform.forward), out hit, lStep, 3073))
        {
            JetskiScript lSki = hit.collider.gameObject.GetComponent<JetskiScript>();

            if (lSki != null && lSki.controller.controllerName != originController && lSki.controller.controllerState != JetskiController.ControllerState.EQUIPTANK)
            {
                if (!lSki.controller.isFinished && originController == GameData.playerData[0].playerControllerName && !lSki.controller.pTankEquiped && !lSki.controller.pGotHit)
                {
                    Scripts.medalsManager.UpdateMedal(5, 1);
                }

                lSki.controller.hitGeneric(TrackData.WeaponDamageBullet);

                DestroyImmediate(gameObject);
                return;
            }
            else
            {
                TrackObject lTrackObject = hit.collider.gameObject.GetComponent<TrackObject>();
                if (lTrackObject != null)
                {
                    lTrackObject.Hit(TrackData.WeaponDamageBullet);
                }
                DestroyImmediate(gameObject);
            }
            return;
        }

        //Movement
        transform.position = transform.position + transform.forward * lStep;
    }

    /// <summary>
    /// Any physics collision marks the bullet as expired, and the next Update destroys it.
    /// </summary>
    void OnCollisionEnter(Collision collision)
    {
        pLifetime = -100.0f;
    }

    void OnCollisionStay(Collision collision)
    {
        pLifetime = -100.0f;
    }
}
