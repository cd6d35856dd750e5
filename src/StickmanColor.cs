/*
 * Sets the colour of every SpriteRenderer under the given root, the root's own included.
 */
using UnityEngine;

public class StickmanColor : MonoBehaviour {
	public void ChangeColor(Transform root, Color color) {
		foreach (SpriteRenderer sr in root.GetComponentsInChildren<SpriteRenderer>())
			sr.color = color;
	}
}
