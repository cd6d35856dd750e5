/*
 * Scales a sprite up from a random small size to a random large one while fading it in, then fades
 * it out and destroys it. All timing is measured from the start time recorded in Start.
 */
using UnityEngine;

[System.Serializable]
public class UpdateSticker2 : MonoBehaviour{
	float timer;
	float startScale; float endScale;
	float fadeInTime; float onScreenTime; float fadeOutTime;
	SpriteRenderer sr;

	public virtual void Start(){
		timer = Time.time;
		startScale = Random.Range(0.2f, 0.4f);
		endScale = Random.Range(1.5f, 1.8f);
		fadeInTime = 0.2f;
		onScreenTime = 0.5f;
		fadeOutTime = 0.4f;

		sr = GetComponent<SpriteRenderer>();
	}

	public virtual void Update(){
		float scale = Mathf.Lerp(startScale, endScale, (Time.time-timer)/fadeInTime);
		float alpha = Mathf.Lerp(0f, 1f, (Time.time-timer)/fadeInTime);
		// Mathf.Lerp clamps t to the 0–1 range. With Start's values, alpha holds at 1 until 0.6 s,
		// reaches 0 at 1.0 s, and the object is removed after 1.1 s.
		if((Time.time-timer)/fadeInTime > 1+onScreenTime){ //오브젝트가 화면에 나타나고 onScreenTime초 지난 후
			alpha = Mathf.Lerp(1f, 0f, (Time.time-timer)/fadeOutTime - (1+onScreenTime));
		}
		transform.localScale = new Vector2(scale, scale);
		sr.color = new Color(sr.color.r, sr.color.g, sr.color.b, alpha);

		if(Time.time-timer > fadeInTime + fadeOutTime + onScreenTime){
			Destroy(gameObject);
		}
	}
}
