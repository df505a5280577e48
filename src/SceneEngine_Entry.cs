using UnityEngine;
public class SceneEngine_Entry : SceneEngine {
	void Awake() {
        // The screen stays on.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
	}

	// Use this for initialization
	void Start () {

        if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android) {
            // Mobile platforms load the metronome scene additively; other platforms load the main
            // menu.
            Application.LoadLevelAdditive(Global.SCENE_PLAY);
        }
        else {
		    Application.LoadLevelAdditive(Global.SCENE_MAIN_MENU);
        }
	}
}
