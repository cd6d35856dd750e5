/*
 * Keeps this transform at the mean local position of six body parts, and each frame records the
 * leftmost and rightmost world x reached by their renderers.
 */
using UnityEngine;
using System;

[Serializable]
public class CenterPoint : MonoBehaviour {
	private Renderer[] elems;
	
	public Transform head;
	public Transform body;
	
	public Transform lArm;
	public Transform rArm;
	
	public Transform lLeg;
	public Transform rLeg;
	
	public float minPoint;
	public float maxPoint;
	
	public void Start () {
		// The slots follow a fixed order and Update reads all six, so every part must have a
		// Renderer.
		elems=new Renderer[6];
		
		elems[0] = head.GetComponent<Renderer>();
		elems[1] = body.GetComponent<Renderer>();
		elems[2] = lArm.GetComponent<Renderer>();
		elems[3] = rArm.GetComponent<Renderer>();
		elems[4] = lLeg.GetComponent<Renderer>();
		elems[5] = rLeg.GetComponent<Renderer>();
		
		minPoint = 0;
		maxPoint = 0;
	}
	
	// Update is called once per frame
	public void Update () {
		Vector3 pos = transform.localPosition;
		// This is a plain mean: parts at x 0, 0, 1, 1, 2 and 2 put the center at 1.
		pos.x = (head.localPosition.x + body.localPosition.x + lArm.localPosition.x + rArm.localPosition.x + lLeg.localPosition.x + rLeg.localPosition.x)/6;
		transform.localPosition = pos;
		pos = transform.localPosition;
		pos.y = (head.localPosition.y + body.localPosition.y + lArm.localPosition.y + rArm.localPosition.y + lLeg.localPosition.y + rLeg.localPosition.y)/6;
		transform.localPosition = pos;
		
		// Starting at the infinities lets the first renderer set both bounds.
		minPoint = Mathf.Infinity;
		maxPoint = Mathf.NegativeInfinity;
		for(int i = 0; i < elems.Length; i++){
			if(elems[i].bounds.min.x < minPoint)
				minPoint = elems[i].bounds.min.x;
			if(elems[i].bounds.max.x > maxPoint)
				maxPoint = elems[i].bounds.max.x;
		}
	}
}
