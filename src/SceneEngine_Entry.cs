using UnityEngine;
public class SceneEngine_Entry : SceneEngine {
	void Awake() {
        // -1 is Unity's never-sleep value, so the screen stays on.
        Screen.sleepTimeout = -1;
	}

	// Use this for initialization
	void Start () {

        if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android) {
            // Mobile platforms load scene 3 additively; other platforms load scene 2.
            Application.LoadLevelAdditive(3);
        }
        else {
		    Application.LoadLevelAdditive(2);
        }
	}
}
