/*
 * The on-screen button sets a flag, and the next Update vibrates the handheld device once and
 * clears it.
 */
using UnityEngine;

[System.Serializable]
public class TestVibration : MonoBehaviour{
    public bool vibFlag;   


	public virtual void Start(){

	}

	public virtual void OnGUI(){
		if(GUI.Button(new Rect(0,10,300,152), "Vibrate!")) vibFlag = true;
	}

	public virtual void Update(){
		if(vibFlag){
			Handheld.Vibrate();
		}
		vibFlag = false;
	}
}
