/*
 * Runs the loading screen: on start it shows the loading HUD, reads a delay from Global and cleans
 * up the previous scene engine. Each frame counts the delay down, then loads the next scene
 * additively and destroys its own root afterwards.
 */
using UnityEngine;
using System.Collections;

public class SceneEngine_Loading : SceneEngine{

	private float m_leftTimeBeforeLoading;
	private bool  m_loadingStarted;
	protected override void onUpdate () {
		base.onUpdate();

		if(m_leftTimeBeforeLoading<=0)
		{
			// The flag makes the coroutine start once, because the delay stays at zero or below on
			// every later frame.
			if(!m_loadingStarted)
			{
				m_loadingStarted = true;
				StartCoroutine(loadScene());
			}
		}
		else
		{
			m_leftTimeBeforeLoading -= Time.deltaTime;
		}
		
	}
	
	protected override void onStart () {
		m_leftTimeBeforeLoading = Global.getInstance().LoadingLatencyTime;
		m_loadingStarted        = false;
		
		ResidentPrefabs.getInstance().HUD_LOADING.SetActive(true);
			
		if( Global.getInstance().LastSceneEngine )
		{
			Global.getInstance().LastSceneEngine.cleanUp();
		}

	}

	private IEnumerator loadScene()
	{
		AsyncOperation async = Application.LoadLevelAdditiveAsync(Global.getInstance().NextScene2Load);
		yield return async;

		ResidentPrefabs.getInstance().HUD_LOADING.SetActive(false);
		Destroy(SCENE_ROOT);
	}
}
