using UnityEngine;
using System.Collections;

/// <summary>
/// First scene: shows the logo, then hands over to the loading scene.
/// </summary>
public class SceneEngine_Logo : SceneEngine {

	// Use this for initialization
	protected override void onStart () {
		base.onStart();
		s_singleton = this;
		ResidentPrefabs.getInstance().HUD_LOGO.SetActive(true);
	}
	
	public void onLogoFinish()
	{
		StartCoroutine(WaitForSometime());
	}
	
	public void onLogoFinishImmediately()
	{
		// Tells the loading scene which scene to load next before the additive load of the loading
		// scene.
		Global.getInstance().setLoadingContext(this,Global.SCENE_MAIN_MENU);
		Application.LoadLevelAdditive(Global.SCENE_LOADING);
	}

	protected IEnumerator WaitForSometime()
	{
		// Keeps the logo on screen for 2 seconds before moving on.
		yield return new WaitForSeconds(2f);
		onLogoFinishImmediately();
	}
	
	public override void cleanUp()
	{
		base.cleanUp();
		
		ResidentPrefabs.getInstance().HUD_LOGO.SetActive(false);
		LogoBGM.Stop();
	}


	public AudioSource LogoBGM;
	private static SceneEngine_Logo s_singleton;
	public static SceneEngine_Logo getInstance()
	{
		return s_singleton;
	}

}
