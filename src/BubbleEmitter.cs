/*
 * Spawns water bubbles at this object's position while its rigidbody moves faster than 3 units per
 * second.
 */
using UnityEngine;
using System;
using Random = UnityEngine.Random;

[Serializable]
public class BubbleEmitter : MonoBehaviour {
	private float timer;
    private Effects effects;
    public void Start() {
        effects = GameObject.Find("GameController").GetComponent<Effects>();
    }
	
	public void Update () {
        if (GetComponent<Rigidbody2D>() != null && Vector2.Distance(Vector2.zero, GetComponent<Rigidbody2D>().velocity) > 3f) {
			if(Time.time > timer){
				Effects.CreateWaterBubble(effects.waterBubbleSpr, transform.position, Random.Range(0.1f, 0.18f));
				// A random gap of 0.1 to 0.4 seconds spaces the bubbles unevenly.
				timer = Time.time + Random.Range(0.1f, 0.4f);
			}
		}
	}
}
