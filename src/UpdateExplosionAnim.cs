/*
 * Destroys the explosion object 0.167 seconds after it starts, by running Start as a coroutine.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class UpdateExplosionAnim : MonoBehaviour {
	IEnumerator Start () {
		yield return new WaitForSeconds(0.167f);
		Destroy(gameObject);
	}
	
	void Update () {
		
	}
}
