/*
 * Keeps the options panel's buttons in step with current settings by reassigning sprite names and
 * visibility every frame from Data flags and Screen.fullScreen.
 */
using UnityEngine;

public class OptionsPanel : MonoBehaviour {

    public UISprite AudioToggleButton;
    public UISprite FullscreenToggleButton;

    public UISprite LeaderboardsButton;
	
    public UISprite QualityToggleButton;
	
	// Update is called once per frame
	void Update () {
		if(Data.muteAllSound)
        {
            AudioToggleButton.spriteName = "SoundOffBtn";
        }
        else
        {
            AudioToggleButton.spriteName = "SoundOnBtn";
        }

        // Unlike the audio and quality buttons, this sprite is named after the opposite of the
        // current state: fullscreen shows WindowedBtn.
        if (Screen.fullScreen)
        {
            FullscreenToggleButton.spriteName = "WindowedBtn";
        }
        else
        {
            FullscreenToggleButton.spriteName = "FullScreenBtn";
        }
        
        // Only an exact match on this branding string shows the button; any other value hides it.
        if(Data.branding == "Norronor"){
            LeaderboardsButton.gameObject.SetActive(true);
        }else{
            LeaderboardsButton.gameObject.SetActive(false);
        }
        
        if(Data.highDetails){
            QualityToggleButton.spriteName = "HighQualityBtn";
        }else{
		    QualityToggleButton.spriteName = "LowQualityBtn";
        }
	}
}
