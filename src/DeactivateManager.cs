/*
 * On Awake, registers itself for getInstance and hides every assigned GameObject, skipping entries
 * that are missing or destroyed.
 */
using UnityEngine;

using System.Collections.Generic;

public class DeactivateManager : MonoBehaviour
{
	public List<GameObject> Objects2Deactivate;
	
	static DeactivateManager s_singleton;
	public static DeactivateManager getInstance()
	{
		return s_singleton;
	}
	
	// Use this for initialization
	void Awake ()
	{
		s_singleton = this;
		foreach ( GameObject g in Objects2Deactivate )
		{
			if ( g )
			{
				g.SetActive(false);
			}
		}
	}
}
