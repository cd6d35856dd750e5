/*
 * Changes the tag of this limb to "ColliderDisabled" while it sits almost exactly on limbPair, and
 * back to the limb's starting tag once they separate. A child named "Hammer", if there is one,
 * gets the same treatment against the pair's "Hammer" child. Start finds both hammers. Update
 * compares positions each frame and writes a tag only when the state changes.
 */
using UnityEngine;

[System.Serializable]
public class UpdateBackLimb : MonoBehaviour {

	public Transform limbPair;
	
	private Transform hammerPair;
	
	private GameObject thisLimb;
	private GameObject thisHammer;
	
	private bool limbFlag;
	private bool limbFlagOldState;
	
	private bool hammerFlag;
	private bool hammerFlagOldState;
	
	private string defaultTag;
	private string disabledTag;
	
	void Start () {
		thisLimb = this.gameObject;
		
		foreach (Transform t in this.transform)
			if (t.name.Equals("Hammer")) {
				thisHammer = t.gameObject;
				foreach (Transform t2 in limbPair)
					if (t2.name.Equals("Hammer")) {
						hammerPair = t2;
						break;
					}
			}
		
		// Both old states start as true, so no tag is written until the first time a piece
		// overlaps its pair.
		limbFlagOldState = true;
		hammerFlagOldState = true;
		
		defaultTag = this.gameObject.tag;
		disabledTag = "ColliderDisabled";
	}
	
	void Update () {
		// Flags default to enabled and are cleared below when the limb is within 0.05 units on
		// each axis and under 5 degrees of z rotation from its pair.
		limbFlag = true;
		hammerFlag = true;
		
		// If some distance between Limb and Its Pair Limb, than enable just spawned limb collision
		
		if (Mathf.Abs (transform.position.x - limbPair.position.x) < 0.05f
		&& Mathf.Abs (transform.position.y - limbPair.position.y) < 0.05f
		&& Mathf.Abs (transform.localEulerAngles.z - limbPair.localEulerAngles.z) < 5)
			limbFlag = false;
		
		if (limbFlagOldState != limbFlag) {
			string t = defaultTag;
			if (!limbFlag) t = disabledTag;
		
			limbFlagOldState = limbFlag;
			
			thisLimb.tag = t;
		}
			
		
		if (thisHammer) {
			// The hammer counts as overlapping when it is within 0.1 units of the pair's hammer;
			// it switches back to the limb's starting tag, not its own.
			if (Vector2.Distance(new Vector2(thisHammer.transform.position.x, thisHammer.transform.position.y), new Vector2 (hammerPair.position.x, hammerPair.position.y)) < 0.1f)
				hammerFlag = false;
			
			if (hammerFlagOldState != hammerFlag) {
				string t2 = defaultTag;
				if (!hammerFlag) t2 = disabledTag;
			
				hammerFlagOldState = hammerFlag;
				
				thisHammer.tag = t2;
			}
		}
	}
}
