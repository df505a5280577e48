using UnityEngine;
using System.Collections;

public class SceneEngine_MainMenu : SceneEngine {
	static SceneEngine_MainMenu s_singleton;

	protected override void onUpdate() {
		base.onUpdate ();

		if (Application.platform == RuntimePlatform.Android && Input.GetKeyUp(KeyCode.Escape)) {
			// The prompt is replayed when its label is hidden or its tween value is back at zero;
			// a press while the tween value is non-zero quits.
			if (!ResidentPrefabs.getInstance().LABEL_MAIN_MENU_QUIT.gameObject.activeSelf || Mathf.Abs(ResidentPrefabs.getInstance().LABEL_MAIN_MENU_QUIT.value) <= Mathf.Epsilon) {
				ResidentPrefabs.getInstance().LABEL_MAIN_MENU_QUIT.gameObject.SetActive(true);
				ResidentPrefabs.getInstance().LABEL_MAIN_MENU_QUIT.ResetToBeginning();
				ResidentPrefabs.getInstance().LABEL_MAIN_MENU_QUIT.PlayForward();
			}
			else {
				Application.Quit();
			}
		}
	}

	public void onClick() {
	}

    public override void cleanUp() {
        base.cleanUp();
        ResidentPrefabs.getInstance().HUD_MAIN_MENU.SetActive(false);
    }

	protected override void onStart () {
		base.onStart ();
		s_singleton = this;

        int index = 0;
        var splashTexture = SplashManager.getInstance().loadSplash(out index);
        ResidentPrefabs.getInstance().HUD_MAIN_MENU_BG_TEXTURE.mainTexture = splashTexture;

		ResidentPrefabs.getInstance().HUD_MAIN_MENU.SetActive(true);
		ResidentPrefabs.getInstance().HUD_MAIN_MENU_COPYRIGHT.text = Locale.getString ("COPYRIGHT_INFO");
		ResidentPrefabs.getInstance().HUD_MAIN_MENU_VERSION.gameObject.SetActive(false);
		ResidentPrefabs.getInstance().HUD_MAIN_MENU_VERSION.text = string.Format(Locale.getString ("GAME_VERSION"), GameDataCenter.GAME_VERSION);
		ResidentPrefabs.getInstance().LABEL_MAIN_MENU_START.text = Locale.getString ("MAIN_MENU_START_GAME");

		ResidentPrefabs.getInstance().HUD_MAIN_MENU_TEXT_BG.SetActive(false);
        ResidentPrefabs.getInstance().LABEL_MAIN_MENU_START.gameObject.SetActive(true);

		ResidentPrefabs.getInstance().HUD_MAIN_MENU_ENTRY.SetActive(true);

        Locale.getLanguageCode();
        ResidentPrefabs.getInstance().HUD_MAIN_MENU_TEXT_BG.SetActive(true);

        if (Application.platform == RuntimePlatform.Android) {
            var form = new WWWForm();
            form.AddField("userid", 0);

            WWWMgr.getInstance().baseRequest(GameDataCenter.API_URL + "version.php", form, (response) => {
                var parts = response.Split('|');

                if (GameDataCenter.GAME_VERSION != parts[0]) {
                    // The whole reply, not just the version field, is passed to the upgrade tip.
                    UpgradeManager.getInstance().onShowUpgradeTip(response);
                }

            }, (err) => {
                    
            });
        }

        StartCoroutine(WaitForSometime());
	}

    protected IEnumerator WaitForSometime() {
        yield return new WaitForSeconds(3);

		Global.getInstance().setLoadingContext(this, Global.SCENE_PLAY);
		Application.LoadLevelAdditive(Global.SCENE_LOADING);
    } 

    void Awake() {
        // Awake runs before onStart, so the quit prompt has its text before any back press.
        ResidentPrefabs.getInstance().LABEL_MAIN_MENU_QUIT.gameObject.GetComponent<UILabel>().text = 
            Locale.getString("MAIN_MENU_QUIT_CONFIRM");
    }

    void OnApplicationFocus(bool focusStatus) {
    }

	public static SceneEngine_MainMenu getInstance() {
		return s_singleton;
	}
}
