/*
 * Returns this object to the pool named PoolName LivingTime seconds after each enable; every
 * OnEnable starts its own timer coroutine.
 */
using UnityEngine;
using System.Collections;

using PathologicalGames;

public class AutoDespawnOnTime : MonoBehaviour {
	public float LivingTime = 1;
	public string PoolName = "SFX";

	void OnEnable()
	{
		StartCoroutine(CheckIfAliveCoroutine());
	}
	
	IEnumerator CheckIfAliveCoroutine(){
		while(true){
			yield return new WaitForSeconds(LivingTime);
			
			PoolManager.Pools[PoolName].Despawn(transform);
		}
	}
}
