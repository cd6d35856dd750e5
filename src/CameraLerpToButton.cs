/*
 * Moves the main camera from its start to a fixed point and zooms it to targetFov over two
 * seconds.
 */
using UnityEngine;
using System;

[Serializable]
public class CameraLerpToButton : MonoBehaviour {
    private Vector2 startPos, targetPos;
    private float startFov;
    public float targetFov;

    float timer;

    public void Start() {
        startPos = Camera.main.transform.position;
        targetPos = new Vector2(34.15069f, 1f);
        timer = Time.time;
        startFov = Camera.main.orthographicSize;
    }

    public void Update() {
        // Lerp clamps its fraction, so the camera holds the target once two seconds have passed.
        Camera.main.transform.position = Vector2.Lerp(startPos, targetPos, (Time.time - timer) / 2.0f);
        Vector3 position = Camera.main.transform.position;
        // Assigning a Vector2 sets z to 0, so z is restored to -10.
        position.z = -10;
        Camera.main.transform.position = position;
        Camera.main.orthographicSize = Mathf.Lerp(startFov, targetFov, (Time.time - timer) / 2.0f);
    }
}
