using UnityEngine;

/// <summary>
/// Scrolls the renderer's material by ScrollVector per second. TrackData adds it to "Turbo"
/// objects with the default; JetskiController sets its own vector for the nitro effect.
/// </summary>
public class TextureScrollScript : MonoBehaviour {
	
	public Vector2 ScrollVector = new Vector2(0f, -1.0f);
	
	private Material pMaterial;
	
	void Start () {
		pMaterial = renderer.material;
	}
	
	void Update () {
		pMaterial.mainTextureOffset += ScrollVector * Time.deltaTime;
	}
}
