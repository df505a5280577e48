/*
 * Runs the play scene: the menu and quit buttons restore normal time and hand off to the loading
 * scene with a target scene, pause freezes time and shows the pause HUD, and the wave button
 * toggles the metronome. onStart prepares the metronome, shows the play HUD, tries the tutorial,
 * then asks the server for the current version. cleanUp hides the play HUD and saves game data.
 */
using UnityEngine;
using Holoville.HOTween;
using Lean.Touch;

public class SceneEngine_Play : SceneEngine
{
    //单例
    private static SceneEngine_Play s_singleton;

    public void onLButtonClicked()
    {
		// Pause sets the time scale to 0, so it is restored here or the next scene would start
		// frozen.
		Time.timeScale = 1.0f;
		// The loading context is set before the loading scene loads, so that scene knows which
		// scene to load next.
		Global.getInstance ().setLoadingContext (this, Global.SCENE_MAIN_MENU);
		Application.LoadLevelAdditive (Global.SCENE_LOADING);
    }

    public void onRButtonClicked()
    {
		// Level selection
		Time.timeScale = 1.0f;
		Global.getInstance().setLoadingContext(this, Global.SCENE_LEVEL_SELECTION);
		Application.LoadLevelAdditive(Global.SCENE_LOADING);
    }



    public void onQuitButtonClicked()
    {
		Time.timeScale = 1.0f;
		Global.getInstance ().setLoadingContext (this, Global.SCENE_MAIN_MENU);
		Application.LoadLevelAdditive (Global.SCENE_LOADING);
    }

	public void onPauseButtonClicked(){
		// A time scale of 0 stops time-scaled updates until a button handler sets it back to 1.
		Time.timeScale = 0f; 
		ResidentPrefabs.getInstance().HUD_PAUSE_MENU.SetActive (true);
	}

	public void onWaveButtonClicked(){
		MetronomeManager.getInstance ().togglePlay ();
	}

	protected virtual void OnEnable()
	{	
		// Subscribing here and unsubscribing in OnDisable keeps swipes from reaching a disabled
		// scene.
		LeanTouch.OnFingerSwipe += OnFingerSwipe;
	}

	protected virtual void OnDisable()
	{	
		LeanTouch.OnFingerSwipe -= OnFingerSwipe;
	}

    //手势滑动，滑动屏幕直接触发，SwipeScreenDelta滑动距离
    public void OnFingerSwipe(LeanFinger finger)
    {
		// Swipes are ignored while the game is paused.
		if (Mathf.Abs (Time.timeScale) <= Mathf.Epsilon)
			return;
    }

    //场景-析构
    public override void cleanUp()
    {
        base.cleanUp();
        ResidentPrefabs.getInstance().HUD_PLAY.SetActive(false);

        GameDataCenter.getInstance().saveData();
    }

    //获取单例
    public static SceneEngine_Play getInstance()
    {
        return s_singleton;
    }

    //初始化
    void Awake()
    {
        s_singleton = this;
    }

    //场景-心跳
    protected override void onUpdate()
    {
        base.onUpdate();
		if (Application.platform == RuntimePlatform.Android) {

			if (Input.GetKeyUp (KeyCode.Escape)) {
			}
		}

    }

    //场景-初始化
    protected override void onStart()
    {
        base.onStart();

        MetronomeManager.getInstance().onInitBPMMarkers();

        MetronomeManager.getInstance().onInitBPMNames();
        // Stops every running HOTween tween before the play HUD is shown.
        HOTween.Kill();


        ResidentPrefabs.getInstance().HUD_PLAY.SetActive(true);

		FTEManager.getInstance ().tryPlay ();

        #region check version
        WWWForm form = new WWWForm();
        form.AddField("userid", 0);
        WWWMgr.getInstance().baseRequest(GameDataCenter.API_URL + "version.php", form,
            //success
            (response) =>
            {
                // The response is read as pipe-separated fields. Only the first field, the server
                // version, is compared with the local version.
                string[] strs = response.Split('|');
                if (GameDataCenter.GAME_VERSION != strs[0])
                {
                    // The whole response is passed on so UpgradeManager can read the upgrade links
                    // from the remaining fields.
                    UpgradeManager.getInstance().onShowUpgradeTip(response);
                }
            },
            //error
            (err) =>
            {
            });
        #endregion
    }

    private void OnApplicationPause(bool pauseStatus){
    }
}
