/*
 * Runs the level-selection scene. onStart registers the instance, shows its HUD with localized
 * labels and starts background music track 1, and 0.1 s later adds the level-selection prefab to
 * the grid and lays the grid out again. Choosing a level stores it in Global and leaves through
 * the loading scene. On Android the back key closes the more-games panel if it is open and
 * otherwise returns to the main menu the same way. cleanUp hides the HUD and destroys the added
 * prefab.
 */
using UnityEngine;
using System.Collections;

public class SceneEngine_LevelSelection : SceneEngine {
	static SceneEngine_LevelSelection s_singleton;
	private GameObject m_levelSelObj;

	public void onLevelStartClick(int level) {
		Global.getInstance().Level = level;
		// Records this scene and the metronome scene as the target, then additively loads the
		// loading scene. The back key uses the same pattern with the main menu as the target.
		Global.getInstance().setLoadingContext(this, Global.SCENE_PLAY);
		Application.LoadLevelAdditive(Global.SCENE_LOADING);
	}

	protected override void onStart() {
		base.onStart ();
		s_singleton = this;
		ResidentPrefabs.getInstance().HUD_LEVEL_SELECTION.SetActive(true);

        ResidentPrefabs.getInstance().LEVEL_SELECT_LABEL_MORE_GAMES.text = Locale.getString("MORE_GAMES");
        ResidentPrefabs.getInstance().LEVEL_SELECT_TITLE.text = Locale.getString("LEVEL_SELECT_TITLE");

		AudioPlayer.getInstance().playBGM(1);

		StartCoroutine (WaitForSometime ());
	}

	protected IEnumerator WaitForSometime() {
		yield return new WaitForSeconds (0.1f);

		// If cleanUp runs before this delay ends, m_levelSelObj is still null, and cleanUp's null
		// check allows for that.
		m_levelSelObj = NGUITools.AddChild (ResidentPrefabs.getInstance().LEVEL_SELECTION_GRID.gameObject, ResidentPrefabs.getInstance().LEVEL_SELECTION_LEVEL_SEL_PREFAB);
		ResidentPrefabs.getInstance ().LEVEL_SELECTION_GRID.Reposition();
		ResidentPrefabs.getInstance ().LEVEL_SELECTION_GRID.gameObject.GetComponent<UIScrollView>().ResetPosition();
	}

	protected override void onUpdate() {
		// KeyCode.Escape is how Unity reports the Android back key.
		if (Application.platform == RuntimePlatform.Android && Input.GetKeyUp(KeyCode.Escape)) {
            if (MoreGamesManager.getInstance().MoreGamesRoot.activeSelf) {
                MoreGamesManager.getInstance().closeMoreGames();
            }
            else {
                Global.getInstance().setLoadingContext(this, Global.SCENE_MAIN_MENU);
                Application.LoadLevelAdditive(Global.SCENE_LOADING);   
            }
		}
	}

	public override void cleanUp() {
		base.cleanUp ();
        ResidentPrefabs.getInstance().HUD_LEVEL_SELECTION.SetActive(false);
		if (m_levelSelObj != null) {
            NGUITools.Destroy(m_levelSelObj);
		}
	}

	public static SceneEngine_LevelSelection getInstance() {
		return s_singleton;
	}
}
