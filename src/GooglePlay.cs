/*
 * Unity component whose Start callback is empty, so attaching it adds no behaviour.
 */
using UnityEngine;

public class GooglePlay : MonoBehaviour {

	private void Start()
	{
	}

}
