/*
 * Start and Update are both empty, so this component does nothing.
 */
using UnityEngine;

[System.Serializable]
public class UpdateVoiceSource : MonoBehaviour{

	public virtual void Start(){
	}

	public virtual void Update(){
	}
}
