using UnityEngine;

/// <summary>
/// Tornado left on the track: for 10 seconds it lifts every rival jetski within 5 units of its
/// column, then removes itself. Its owner is never caught.
/// </summary>
public class ItemTornado : MonoBehaviour
{
    private GameObject pRoot;
    private GameObject pTornado;
    private float pLifetime = 10.0f;
    private float pReach = 5.0f;

    public string originController = "NotSet";

    public void Initialize(Vector3 aSpawnPosition, string anOriginController)
    {
        pRoot = transform.gameObject;
        pTornado = pRoot.transform.FindChild("Tornado").gameObject;
        pTornado.layer = 13;

        transform.position = aSpawnPosition;

        ItemManager.itemTornadoCount++;
        originController = anOriginController;
        gameObject.layer = 13;
        transform.name = "Tornado" + ItemManager.itemTornadoCount;
    }

    void Update()
    {
        if (Data.pause) return;

        pTornado.transform.Rotate(0, 360 * Time.deltaTime, 0);

        //Life
        pLifetime -= Time.deltaTime;
        if (pLifetime < 0)
        {
            DestroyImmediate(gameObject);
            return;
        }

        //Check JetskiList
        foreach (JetskiScript skiScript in TrackData.jetskiList)
        {
            if (skiScript.controller.controllerName == originController)
            {
                continue;
            }

            // Reach is measured across the water only: the column catches a jetski at any height.
            Vector3 lOffset = skiScript.controller.transform.position - transform.position;
            lOffset.y = 0;
            if (lOffset.magnitude < pReach)
            {
                // hitItemTornado ignores tanks and racers already hit, so the medal counts a lift
                // only when one really starts.
                if (!skiScript.controller.isFinished && originController == GameData.playerData[0].playerControllerName && !skiScript.controller.pTankEquiped && !skiScript.controller.pGotHit)
                {
                    Scripts.medalsManager.UpdateMedal(5, 1);
                }
                skiScript.controller.hitItemTornado();
            }
        }
    }
}
