/*
 * Prints this object's world-space renderer minimum x to the console every frame.
 */
using UnityEngine;

[System.Serializable]
public class TestBounds : MonoBehaviour{

	public virtual void Start(){
	}

	public virtual void Update(){
		print(GetComponent<Renderer>().bounds.min.x);
	}
}
