/*
 * A chainsaw attached to a parent that spins for aLifeTime seconds and strikes opponents near a
 * hit dummy child. Each Update advances the spin, then hits at most one target: the first opponent
 * jetski within pHitRadius of the dummy or, if there is none, the first block in
 * TrackData.blockList within that radius. A hit does not remove the saw, so hits repeat on every
 * frame a target stays in range.
 */
using UnityEngine;

public class ItemSaw : MonoBehaviour
{
    private float pHitRadius = 1.65f;

    private float pYAngle;

    private float pLifetime;
    private GameObject pParent;
    private GameObject pRoot;
    private GameObject pSaw;
    private GameObject pSawBlade;
    private GameObject pHitDummy;

    public string originController = "NotSet";

    public void Initialize(GameObject aParent, float aLifeTime, string anOriginController)
    {
        pRoot = transform.gameObject;
        pSaw = pRoot.transform.FindChild("Saw").gameObject;
        pSawBlade = pSaw.transform.Find("SawBlade").gameObject;
        pHitDummy = pSaw.transform.FindChild("SawHit_Dummy").gameObject;
        pParent = aParent;

        pRoot.transform.parent = pParent.transform;
        pRoot.transform.localPosition = Vector3.zero;
        pRoot.transform.localRotation = Quaternion.Euler(90, 0, 0);

        originController = anOriginController;
        gameObject.layer = 13;
        transform.name = "ItemSaw";

        if (Scripts.levelScript.levelState != LevelScript.gameState.FINISHED)
        {
            Scripts.audioManager.PlaySFX3D("Weapons/ChainSaw", gameObject, "LoopChainSaw");
        }
        pLifetime = aLifeTime;
    }

    void Update()
    {
        if (Data.pause) return;

        pLifetime -= Time.deltaTime;

        //Rotation
        pYAngle += 720 * Time.deltaTime;

        // The arm turns 720 degrees a second around its local Y axis with a -90 degree tilt about
        // X, while the blade spins 3600 degrees a second on its own Z.
        pSaw.transform.localRotation = Quaternion.Euler(new Vector3(-90, pYAngle, 0));
        pSawBlade.transform.Rotate(0, 0, 3600 * Time.deltaTime);

        // Lifetime is checked after the rotation update, so the saw still turns on its last frame
        // before it is destroyed.
        if (pLifetime < 0)
        {
            DestroyImmediate(gameObject);
            return;
        }

        //Check JetskiList
        foreach (JetskiScript skiScript in TrackData.jetskiList)
        {
            // Distance is measured to the hit dummy, which moves with the rotating saw, not to the
            // saw's root.
            if (skiScript.controller.controllerName != originController && skiScript.controller.controllerState != JetskiController.ControllerState.EQUIPTANK
                && Vector3.Distance(skiScript.controller.transform.position, pHitDummy.transform.position) < pHitRadius)
            {
                //Medal logic
                if (!skiScript.controller.isFinished && originController == GameData.playerData[0].playerControllerName)
                {
                    if (!skiScript.controller.pTankEquiped && !skiScript.controller.pGotHit)
                    {
                        Scripts.medalsManager.UpdateMedal(5, 1);
                    }
                }
                // Damage is applied even when the medal conditions fail; the medal also requires
                // the local first player to own the saw.
                skiScript.controller.hitGeneric(TrackData.WeaponDamageSaw);

                if (Scripts.levelScript.levelState != LevelScript.gameState.FINISHED)
                {
                    // Picks one of three hit sounds, numbered 1 to 3.
                    Scripts.audioManager.PlaySFX3D("Weapons/ChainSawHit" + Random.Range(1, 4), pSaw);
                }
                // Returning here skips the block check, so a jetski hit takes priority over blocks
                // in the same frame.
                return;
            }
        }
        //Check Blocklist

        foreach (ItemBlock lBlock in TrackData.blockList)
        {
            if (Vector3.Distance(lBlock.transform.position, pHitDummy.transform.position) < pHitRadius)
            {
                // HitRocket removes 200 health, enough to break a block from its starting 100 on
                // the block's next Update.
                lBlock.HitRocket();
                return;
            }
        }
    }
}
