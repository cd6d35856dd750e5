/*
 * Every frame, including in edit mode, pins this joint to local x = 0 and sets its local y from
 * the parent's sprite size.
 */
using UnityEngine;

[System.Serializable]
[ExecuteInEditMode]
public class SetJointPosition : MonoBehaviour{

	public virtual void Start(){
	}

	public virtual void Update(){
		Vector3 pos = transform.localPosition; pos.x = 0; transform.localPosition = pos;
		
		SpriteRenderer parentSR = transform.parent.GetComponent<SpriteRenderer>(); //Capsule의 sprite renderer
		// Half the sprite height minus half its width: a 1 × 3 sprite gives 1.5 − 0.5 = 1.0.
		float localY = parentSR.sprite.bounds.size.y/2 - parentSR.sprite.bounds.size.x/2;
		pos = transform.localPosition; pos.y = localY; transform.localPosition = pos;
	}
}
