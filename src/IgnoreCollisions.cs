/*
 * Makes colliders in this object's hierarchy ignore one another, starting from Awake.
 */
using UnityEngine;

public class IgnoreCollisions : MonoBehaviour {
	
	public void Awake () {
		DisableCollision(transform);
	}
	public void Update () {
	
	}

	public void DisableCollision (Transform root) {
		foreach(Transform child in root) {
			// The inner list always comes from this object, including itself, whatever root is.
			foreach(Transform part in GetComponentsInChildren(typeof(Transform))) {
				if (child.GetComponent<Collider2D>() && part.GetComponent<Collider2D>())
					Physics2D.IgnoreCollision(child.GetComponent<Collider2D>(), part.GetComponent<Collider2D>());
			}
			DisableCollision(child);
		}
	}
}
