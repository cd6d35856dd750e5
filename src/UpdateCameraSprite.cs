/*
 * After all updates each frame, scales this object to twice the main camera's orthographic size,
 * which is the visible view height.
 */
using UnityEngine;

[System.Serializable]
public class UpdateCameraSprite : MonoBehaviour {
	void Start () {
	}
	
	void LateUpdate () {
		float s = Camera.main.orthographicSize * 2;
		transform.localScale = new Vector3(s, s, transform.localScale.z);
	}
}
