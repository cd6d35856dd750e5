/*
 * Makes a sprite's alpha pulse: each frame it sets alpha to (start alpha +
 * sin(wave)*amplitude)*alphaScale, then advances wave.
 */
using UnityEngine;

[System.Serializable]
public class UpdateHalo : MonoBehaviour
{
	float startHaloAlpha;
	float speed;
	float amplitude;
	float wave;
	float coof;
	
	float timer;
	
	SpriteRenderer sr;
	
	public float alphaScale;
	public UpdateHalo() {alphaScale = 1.0f;}
	
	public void Start()
	{
		sr = GetComponent<SpriteRenderer>();
		
		startHaloAlpha = sr.color.a;
		speed = 2.0f;//общая скорость
		amplitude = 0.03f;//амплитуда поглощения
		timer = Time.time + Random.Range(2.0f, 5.0f);
		
		coof = 3.0f;
	}
	
	public void Update()
	{
		float haloA = (startHaloAlpha+Mathf.Sin(wave)*amplitude)*alphaScale;
		
		Color c = sr.color;
		c.a = haloA;
		sr.color = c;
		
		wave += coof*Time.deltaTime;

		// After each full cycle the wave wraps, and speed and depth are rolled again.
		if(wave > 2*Mathf.PI)
		{
			wave -= 2*Mathf.PI;
			coof = Random.Range(2.0f, 4.0f);
			amplitude = Random.Range(0.02f, 0.06f);
		}
		
	}
}
