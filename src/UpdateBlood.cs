/*
 * Grows a blood sprite from scale 0.5 to 0.9 while fading it from opaque to clear over the 0.4
 * seconds after Start, then destroys it.
 */
using UnityEngine;

[System.Serializable]
public class UpdateBlood : MonoBehaviour {
	private float timer;
	
	private float startScale;
	private float endScale;
	private float fadeOutTime;
	
	private SpriteRenderer sr;
	
	void Start () {
		timer = Time.time;
		
		startScale = 0.5f;
		endScale = 0.9f;
		fadeOutTime = 0.4f;
		
		sr = GetComponent<SpriteRenderer>();
	}
	
	void Update () {
		// At 0.2 seconds, the factor is 0.5, giving scale 0.7 and alpha 0.5.
		float s = Mathf.Lerp(startScale, endScale, (Time.time - timer) / fadeOutTime);
		float a = Mathf.Lerp(1, 0, (Time.time - timer) / fadeOutTime);
		
		transform.localScale = new Vector2(s, s);
		Color color = sr.color;
		color.a = a;
		sr.color = color;
		
		if (Time.time - timer > fadeOutTime)
			Destroy(gameObject);
	}
}
