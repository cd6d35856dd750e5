using UnityEngine;

public class Effects : MonoBehaviour {
	public GameObject explosionAnim;
	public AudioClip[] explosionSnd;
	public AudioClip[] metalImpact;
	public AudioClip[] gong;
	public AudioClip[] wormholeSnd;
	public Sprite woodDustSpr;
	public Sprite waterBubbleSpr;
	
	public void Awake () {
		Globals.effects = this;
	}
	
	// A sound object at the position plays the clip after the delay and goes when it ends.
	public static void PlaySound(AudioClip clip, Vector2 position, float delay, float pitch, float volume) {
		GameObject go = new GameObject("Sound");
		go.transform.position = position;
		AudioSource source = go.AddComponent<AudioSource>();
		source.clip = clip;
		source.pitch = pitch;
		source.volume = volume;
		source.PlayDelayed(delay);
		Destroy(go, delay + clip.length);
	}
	
	// Pushes every body within the radius away from the position, the nearer the harder.
	public static void CreateExplosion(Vector2 position, float radius, float force, float time) {
		foreach (Collider2D coll in Physics2D.OverlapCircleAll(position, radius)) {
			Rigidbody2D body = coll.GetComponent<Rigidbody2D>();
			if (body) {
				Vector2 offset = body.position - position;
				body.AddForce(offset.normalized * force * time * Mathf.Max(0, 1 - offset.magnitude / radius), ForceMode2D.Impulse);
			}
		}
	}
	
	// The color is given in 0-255, as UpdateDustParticle reads it.
	public static void CreateDust(Sprite sprite, Color color, Vector2 position, float scale) {
		GameObject go = new GameObject("Dust");
		go.transform.position = position;
		go.AddComponent<SpriteRenderer>().sprite = sprite;
		UpdateDustParticle dust = go.AddComponent<UpdateDustParticle>();
		dust.startScale = scale;
		dust.startAlpha = 1;
		dust.color = color;
	}
	
	public static void CreateWaterBubble(Sprite sprite, Vector2 position, float scale) {
		GameObject go = new GameObject("WaterBubble");
		go.transform.position = position;
		go.transform.localScale = new Vector3(scale, scale, 1);
		go.AddComponent<SpriteRenderer>().sprite = sprite;
		go.AddComponent<UpdateWaterBubble>();
	}
}
