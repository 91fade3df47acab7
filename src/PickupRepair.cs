using UnityEngine;

public class PickupRepair : MonoBehaviour {

	private float pReactivateTime = 0f;
	
    private GameObject pRoot;
    private GameObject pRepairPickup;

    // Offset to our random sine function
    private float pSinOffset = Random.Range(0f, 360f);

    // Center so we can reference
    private Vector3 pRootPosition = Vector3.zero;

    // Reference any components
    public void Initialize() {
        pRoot = gameObject;
        pRepairPickup = pRoot.transform.FindChild("PickupRepair").gameObject;

        // The bob is applied relative to this captured base, so the pickup must already be
        // positioned when Initialize runs.
        pRootPosition = pRepairPickup.transform.position;
    }

    /// <summary>
    /// Rotate the item and bob up and down
    /// </summary>
    void Update() {
		if (Data.pause)
			return;
        // While counting down, the repair stays hidden and no collisions are tested.
        if (pReactivateTime>0f) {
            pReactivateTime-=Time.deltaTime;
        }
        else {
            pRepairPickup.SetActive(true);
            pRepairPickup.transform.Rotate(0f, 0f, 2f);

            // Bobs ±0.5 units at 4 rad/s, a period of about 1.57 s. The random offset keeps
            // pickups from moving in sync.
            pRepairPickup.transform.position = pRootPosition + new Vector3(0,
                Mathf.Sin((Time.time * 4.0f) + pSinOffset) * 0.5f
                ,0);

            foreach (JetskiScript i in TrackData.jetskiList) {
                // Distance uses the root, not the bobbing child. The loop never breaks, so every
                // jetski within 2.5 units in the same frame gets repaired.
                if (Vector3.Distance(i.controller.transform.position, transform.position) < 2.5f) {
                    // Jetski has hit us
                    i.controller.hitPickupRepair();

                    // Deactivate and wait a second
                    pReactivateTime = 1f;
                    pRepairPickup.SetActive(false);
					
					// The sound plays only for human racers and only before the race finishes.
					if (!i.controller.isAIController && Scripts.levelScript.levelState != LevelScript.gameState.FINISHED)
						Scripts.audioManager.PlaySFX3D("Interface/Item", gameObject);
                }
            }
        }
    }
}
