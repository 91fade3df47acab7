/*
 * A flamethrower attached to a parent object that, for TrackData.WeaponFireTimeFlameThrower
 * seconds after each Fire call, damages opposing jetskis inside a narrow cone in front of it. Fire
 * resets the timer, turns the particle emitters on and starts a single looping sound. Update
 * checks the cone while the timer is positive and otherwise turns the emitters off and destroys
 * the sound. Initialize must run first, because it loads the particle effect that both other
 * methods use.
 */
using UnityEngine;

public class ItemFlameThrower : MonoBehaviour
{
    private GameObject pParent;
    private GameObject pRoot;
    private GameObject pFlameThrowerPS;
    private AudioSource pFlameThrowerAudio;
    /// <summary>
    /// Starts at -1 so nothing fires until Fire is called; Update keeps lowering it afterwards.
    /// </summary>
    private float pFireTime = -1;

    public string originController = "NotSet";

    public void Initialize(GameObject aParent, string anOriginController)
    {
        pRoot = transform.gameObject;
        pParent = aParent;

        pRoot.transform.parent = pParent.transform;
        pRoot.transform.localPosition = Vector3.zero;
        // Rotated 90 degrees about X relative to the parent; the cone test uses this object's
        // forward axis.
        pRoot.transform.localRotation = Quaternion.Euler(90, 0, 0);

        originController = anOriginController;

        pFlameThrowerPS = Loader.LoadGameObject("Shared", "Effects/FlameThrower_PS");
        // The particle effect sits under aParent with no extra rotation, so it does not share the
        // 90 degree turn applied to this object.
        pFlameThrowerPS.transform.parent = aParent.transform;
        pFlameThrowerPS.transform.localPosition = Vector3.zero;
        pFlameThrowerPS.transform.localRotation = Quaternion.identity;

        ParticleSystem[] PS = pFlameThrowerPS.GetComponentsInChildren<ParticleSystem>();
        foreach (ParticleSystem particleSys in PS)
        {
            // Emission starts off, and Fire turns it on.
            particleSys.enableEmission = false;
        }

    }

    void Update()
    {
        if (Data.pause) return;

        //Flamethrower check collisions against jetskis (Cone)
        if (pFireTime > 0)
        {
            foreach (JetskiScript skiScript in TrackData.jetskiList)
            {
                // A target must be an opponent within TrackData.WeaponRangeFlameThrower that has
                // not been hit and has no tank.
                if (skiScript.controller.controllerName != originController && !skiScript.controller.pGotHit
                    && !skiScript.controller.pTankEquiped && !skiScript.controller.pGotHit
                    && Vector3.Distance(skiScript.controller.transform.position, transform.position) < TrackData.WeaponRangeFlameThrower)
                {
                    // The aim point is 2 units ahead of the jetski along its heading, measured
                    // from the flamethrower.
                    Vector3 vKartestAhead = skiScript.controller.transform.position + skiScript.controller.transform.forward * 2.0f - transform.position;

                    float angle = Vector3.Angle(transform.forward, vKartestAhead.normalized);

                    // Only targets within 10 degrees of forward are hit; hitGeneric is called on
                    // every frame the target stays inside, as long as pGotHit stays false.
                    if (angle < 10.0f)
                    {
                        skiScript.controller.hitGeneric(TrackData.WeaponDamageFlameThrower);
                    }
                }
            }
        }
        //Turn effects off
        else
        {
            ParticleSystem[] PS = pFlameThrowerPS.GetComponentsInChildren<ParticleSystem>();
            foreach (ParticleSystem particleSys in PS)
            {
                particleSys.enableEmission = false;
            }
            // A destroyed AudioSource compares equal to null in Unity, so the next Fire starts a
            // new loop.
            if (pFlameThrowerAudio != null)
            {
                Destroy(pFlameThrowerAudio);
            }
        }

        //Time
        pFireTime -= Time.deltaTime;
    }

    public void Fire()
    {
        pFireTime = TrackData.WeaponFireTimeFlameThrower;

        //Turn effects on
        ParticleSystem[] PS = pFlameThrowerPS.GetComponentsInChildren<ParticleSystem>();
        foreach (ParticleSystem particleSys in PS)
        {
            particleSys.enableEmission = true;
        }
        // Calling Fire again while the loop plays only extends the timer and keeps a single sound.
        if (pFlameThrowerAudio == null)
        {
            pFlameThrowerAudio = Scripts.audioManager.PlaySFX3D("Weapons/FlameThrowerLoop", gameObject, "Loop");
        }
    }
}
