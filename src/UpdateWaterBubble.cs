/*
 * Moves a bubble upward at a random speed with a sideways sine wobble. It fades the bubble out
 * over its last half second and destroys it after a random lifetime of 1–2 s.
 */
using UnityEngine;

[System.Serializable]
public class UpdateWaterBubble : MonoBehaviour{
    private float lifeTime; private float speed;

	public virtual void Start(){
        lifeTime = Time.time + Random.Range(1f, 2f);
        speed = Random.Range(2f, 4f);
	}

	public virtual void Update(){
        transform.Translate(Mathf.Sin(Time.time * speed) / 100, speed * Time.deltaTime, 0); //deltaTime = 1/fps
        if (lifeTime - Time.time < 0.5f){
            // With 0.25 s left, alpha is Lerp(0, 1, 0.5), which gives 0.5.
            float alpha = Mathf.Lerp(0, 1, (lifeTime - Time.time) * 2);
            Color temp = GetComponent<SpriteRenderer>().color; temp.a = alpha;
            GetComponent<SpriteRenderer>().color = temp;
        }

        if (Time.time > lifeTime){
            Destroy(gameObject);
        }
	}
}
