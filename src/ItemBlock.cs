/*
 * An obstacle block that is held down by a strong extra downward force, damps its velocity every
 * frame and breaks into debris and an explosion effect once its health reaches zero. Contact with
 * a jetski carrying a tank smashes the block at once; any other jetski is hit and wears the block
 * down by 0.5 per physics step of contact, and HitRocket removes 200. Initialize registers the
 * block in TrackData.blockList, which ItemSaw scans, and the break-up path removes it again before
 * destroying it.
 */
using UnityEngine;

public class ItemBlock : MonoBehaviour
{
    private float pHealth = 100;
    private float pGravity = 100.0f;
    public float pSoundDelay;

    public string originController = "NotSet";
    //Script Reference
    private ItemBlock script;

    public void Initialize(Vector3 aSpawnPosition, string anOriginController)
    {
        script = this;

        transform.position = aSpawnPosition;

        ItemManager.itemBlockCount++;
        originController = anOriginController;
        transform.name = "ItemBlock" + ItemManager.itemBlockCount;

        //Add to tracklist
        TrackData.blockList.Add(script);
    }

    void Update()
    {
        if (Data.pause) return;

        pSoundDelay -= Time.deltaTime;
        //InertiaDrag
        rigidbody.velocity = rigidbody.velocity * 0.8f;
        // Velocity is scaled by 0.8 on every frame, so the drag depends on frame rate; the
        // downward force of 100 times the mass keeps the block pressed down.
        rigidbody.AddForce(new Vector3(0.0f, -pGravity * rigidbody.mass, 0.0f));

        // Unlike the barrel, zero health already breaks the block; a single HitRocket (-200) from
        // the starting 100 is always enough.
        if (pHealth <= 0)
        {
            if (Scripts.levelScript.levelState != LevelScript.gameState.FINISHED)
            {
                Scripts.audioManager.PlaySFX3D("Effects/BlockCrumple", transform.gameObject);
            }

            //Debris
            GameObject lDebris = Loader.LoadGameObject("Shared", "Items/ItemBlockDebris_Prefab");
            lDebris.transform.position = transform.position;
            lDebris.transform.up = transform.up;

            //Explosion
            GameObject lExplosion = Loader.LoadGameObject("Shared", "Effects/BlockExplosion_PS");
            lExplosion.transform.position = transform.position;
            Destroy(lExplosion, 1.0f);

            // The explosion effect lives for 1 second and the debris for 5 seconds.
            Destroy(lDebris, 5.0f);

            //Clean up
            TrackData.blockList.Remove(script);
            DestroyImmediate(gameObject);
        }
    }

    /// <summary>
    /// This runs on every physics step while the bodies touch, so damage accumulates: 200 steps of
    /// jetski contact wear the starting 100 health down to 0.
    /// </summary>
    void OnCollisionStay(Collision collision)
    {
        foreach (ContactPoint contact in collision.contacts)
        {
            // Jetskis are recognised by a collider name containing "Jetski", and the
            // JetskiController is read from that collider's GameObject.
            if (contact.otherCollider.name.Contains("Jetski"))
            {
                if (contact.otherCollider.gameObject.GetComponent<JetskiController>().pTankEquiped)
                {
                    // With a tank, the block is sent along the jetski's direction of travel at a
                    // speed equal to the block's mass, and its health is set to -1 so the next
                    // Update breaks it.
                    rigidbody.velocity = contact.otherCollider.rigidbody.velocity.normalized * rigidbody.mass;
                    pHealth = -1;
                }
                else
                {
                    contact.otherCollider.gameObject.GetComponent<JetskiController>().hitItemBlock();
                    pHealth -= 0.5f;
                }
            }
        }
    }

    void OnCollisionEnter(Collision collision)
    {
        foreach (ContactPoint contact in collision.contacts)
        {
            // pSoundDelay counts down in Update, so the bounce sound plays at most once every 0.4
            // seconds.
            if (contact.otherCollider.name.Contains("Jetski") && pSoundDelay <= 0)
            {
                if (Scripts.levelScript.levelState != LevelScript.gameState.FINISHED)
                {
                    Scripts.audioManager.PlaySFX3D("Effects/BlockBounce", transform.gameObject);
                }
                pSoundDelay = 0.4f;
            }
        }


    }

    public void HitRocket()
    {
        // Subtracts rather than sets, so it adds to any contact damage.
        pHealth -= 200;
    }
}
