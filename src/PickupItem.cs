using UnityEngine;

public class PickupItem : MonoBehaviour {

	private float pReactivateTime = 0f;
	
    private GameObject pRoot;
    private GameObject pItem;

    // Offset to our random sine function
    private float pSinOffset = Random.Range(0f, 360f);

    // Center so we can reference
    private Vector3 pRootPosition = Vector3.zero;

    // Reference any components
    public void Initialize() {
        pRoot = gameObject;
        pItem = pRoot.transform.FindChild("PickupItem").gameObject;

        // The bob is applied relative to this captured base, so the pickup must already be in
        // place when Initialize runs.
        pRootPosition = pItem.transform.position;
    }

    /// <summary>
    /// Rotate the item and bob up and down
    /// </summary>
    void Update() {
		if (Data.pause)
			return;
        // While counting down, the item stays hidden and no collisions are tested.
        if (pReactivateTime>0f) {
            pReactivateTime-=Time.deltaTime;
        }
        else {
            pItem.SetActive(true);
            pItem.transform.Rotate(0f, 0f, 2f);

            // Bobs ±0.5 units at 4 rad/s, a period of about 1.57 s. The random offset only
            // desynchronizes pickups.
            pItem.transform.position = pRootPosition + new Vector3(0,
                Mathf.Sin((Time.time * 4.0f) + pSinOffset) * 0.5f
                ,0);

            foreach (JetskiScript i in TrackData.jetskiList) {
                // Distance is taken from the root, not the bobbing child. The loop does not stop
                // at the first hit, so every jetski within 2.5 units that frame collects it.
                if (Vector3.Distance(i.controller.transform.position, transform.position) < 2.5f) {
                    // Jetski has hit us
                    i.controller.hitPickupItem();

                    // Deactivate and wait a second
                    pReactivateTime = 1f;
                    pItem.SetActive(false);
					
					// Only human racers hear the sound, and not after the race has finished.
					if (!i.controller.isAIController && Scripts.levelScript.levelState != LevelScript.gameState.FINISHED)
						Scripts.audioManager.PlaySFX3D("Interface/Item", gameObject);
                }
            }
        }
    }
}
