/*
 * Plays a numbered water-drop effect by activating a child container and restarting every tween
 * under it.
 */
using UnityEngine;

public class OverlayPanel : MonoBehaviour {
	
    private GameObject waterDropContainer;
    
	void Start () {
		
	}
	
    public void Splash(int type){
        // Type 2 looks up WaterDropContainer2; a missing child makes Find return null and this
        // line throw.
        waterDropContainer = transform.Find("WaterDropContainer"+type).gameObject;
        // Activation comes first because GetComponentsInChildren skips inactive objects by
        // default.
        waterDropContainer.SetActive(true);
        
        PlayTweensInChildren(waterDropContainer);
    }

    public void PlayTweensInChildren(GameObject go) {
        UITweener[] tweens  = go.GetComponentsInChildren<UITweener>();

        foreach (UITweener tween in tweens) {
            tween.ResetToBeginning();
			tween.PlayForward();
        }
    }
}
