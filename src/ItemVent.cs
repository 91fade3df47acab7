using UnityEngine;

/// <summary>
/// The vent effect that TrackData puts at each "Vent_" marker.
/// </summary>
public class ItemVent : MonoBehaviour
{
    public void Initialize(Vector3 aPosition)
    {
        transform.position = aPosition;
    }
}
