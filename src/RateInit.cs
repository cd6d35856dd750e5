/*
 * Keeps one instance alive across scene loads. On Start it adds one to the saved rateCounter, but
 * only while the stored value is not negative.
 */
using UnityEngine;

public class RateInit : MonoBehaviour {
	public static bool exist = false;
	
	public void Awake () {
		DontDestroyOnLoad(this);
		if(exist)
			Destroy(this.gameObject);
		exist = true;
	}
	public void Start () {
		if(!PlayerPrefs.HasKey("rateCounter"))
			Sys.SaveInt("rateCounter", 0);
		
		int counter = Sys.LoadInt("rateCounter");
		
		if(counter > -1) {
			counter++;
			
			Sys.SaveInt("rateCounter", counter);
		}
	}
	public void Update () {
	}
}
