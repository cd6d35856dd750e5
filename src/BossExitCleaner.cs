/*
 * Pushes any part of the Boss1 hierarchy leftward with a force of 10 for each physics step its
 * collider stays in this trigger.
 */
using UnityEngine;
using System;

[Serializable]
public class BossExitCleaner : MonoBehaviour {
	// Use this for initialization
	public void  Start (){
	
	}
	
	// Update is called once per frame
	public void  Update (){
	
	}
	
	public void  OnTriggerStay2D ( Collider2D coll  ){
        if (coll.GetComponent<Rigidbody2D>()) {
			if (coll.transform.root.name.Equals("Boss1"))
            	coll.GetComponent<Rigidbody2D>().AddForce(-Vector2.right * 10);
		}
		else if(coll.transform.parent.GetComponent<Rigidbody2D>() && coll.transform.root.name.Equals("Boss1")) {
			coll.transform.parent.GetComponent<Rigidbody2D>().AddForce(-Vector2.right * 10);
		}
	}
}
