/*
 * Drifts a dust sprite in a random unit direction at one unit per second while spinning 10 degrees
 * per second. Over a random 1.5 to 2 seconds, it grows from startScale to a random 1.8 to 2.6 and
 * fades from startAlpha to 0, then destroys itself. It is also destroyed as soon as no camera sees
 * it.
 */
using UnityEngine;

[System.Serializable]
public class UpdateDustParticle : MonoBehaviour {
	
	public float startScale;
	public float startAlpha;
	public Color color;
	
	private Vector2 moveVector;
	
	private float lifeTime;
	private float timer;
	
	private float endScale;
	
	private SpriteRenderer sr;
	
	void Start () {
		moveVector = new Vector2(Random.Range(-1.0f, 1.0f), Random.Range(-1.0f, 1.0f)).normalized;
		
		lifeTime = Random.Range(1.5f, 2.0f);
		endScale = Random.Range(1.8f, 2.6f);
		timer = Time.time;
		
		sr = GetComponent<SpriteRenderer>();
		// The color fields are taken as 0..255 values and scaled to Unity's 0..1 range; Update
		// overwrites the alpha.
		sr.color = new Color(color.r / 255, color.g / 255, color.b / 255);
	}
	
	void Update () {
		float s = Mathf.Lerp(startScale, endScale, (Time.time - timer) / lifeTime);
		float a = Mathf.Lerp(startAlpha, 0, (Time.time - timer) / lifeTime);
		
		transform.localScale = new Vector2(s, s);
		// Translate works in local space, so the rotation below makes the drift path curve.
		transform.Translate(moveVector * Time.deltaTime);
		transform.Rotate(new Vector3(0, 0, 10) * Time.deltaTime);
		Color spriteColor = sr.color;
		spriteColor.a = a;
		sr.color = spriteColor;
		
		if (Time.time - timer > lifeTime)
			Destroy(gameObject);
	}
	
	void OnBecameInvisible () {
		Destroy(gameObject);
	}
}
