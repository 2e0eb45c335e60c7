using UnityEngine;

public class BackSplashButton : MonoBehaviour {

    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	}

    /// <summary>
    /// Plays the click sound and hides the settings buttons before switching to the splash view.
    /// </summary>
    void OnClick() {
        MusicManager.GetInstance().PlayButtonClickSound();
        SettingButton.GetInstance().HideButtons();
        UIManager.GetInstance().ShowView(UIManager.VIEW_INDEX.SPLASH);
    }
}
