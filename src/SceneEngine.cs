using UnityEngine;

/// <summary>
/// Base for scene controllers; Start and Update forward to overridable hooks.
/// </summary>
public class SceneEngine : MonoBehaviour {

	
	// Use this for initialization
	void Start () {
		onStart();
	}
	
	// Update is called once per frame
	void Update () {
		onUpdate();
	}
	protected virtual void onStart()
	{
		
	}

	protected virtual void onUpdate()
	{
		
	}
	
	public virtual void cleanUp()
	{
		// Removes the whole scene hierarchy; overrides call this base before their own teardown.
		Destroy(SCENE_ROOT);
	}
	
	public GameObject SCENE_ROOT;
}
