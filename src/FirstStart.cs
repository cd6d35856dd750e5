/*
 * On every Awake, computes default on-screen positions, scaled to screen height, for each player's
 * four control-type-2 buttons and one control-type-3 button. It stores them and the default
 * colours in Globals. Only when the FirstStart key is missing does it also write these defaults
 * and the initial settings to PlayerPrefs through Sys. The saved positions therefore come from the
 * screen size at first launch.
 */
using UnityEngine;

public class FirstStart : MonoBehaviour {
	public void Awake(){
		float K = 1.0f;
		// Button side is 128 pixels on a 1280-pixel-high screen, scaled linearly, so at height 640
		// it is 64.
		Vector2 buttonSize = new Vector2(128*(Screen.height/1280.0f)*K, 128*(Screen.height/1280.0f)*K);
		
		Globals.defaultCT2BtnPosP1 = new Vector2[4];
		// On a 720x1280 screen with 128-pixel buttons, slot 0 is (168, 1120), slot 1 (424, 1120),
		// slot 2 (296, 1152) and slot 3 (296, 1024). Player 2 gets the same values.
		Globals.defaultCT2BtnPosP1[0] = new Vector2(Screen.width/2.0f - buttonSize.x - buttonSize.x/2, Screen.height-buttonSize.y-buttonSize.y/4);
		Globals.defaultCT2BtnPosP1[1] = new Vector2(Screen.width/2.0f + buttonSize.x/2, Screen.height-buttonSize.y-buttonSize.y/4);
		Globals.defaultCT2BtnPosP1[2] = new Vector2(Screen.width/2.0f - buttonSize.x/2, Screen.height-buttonSize.y);
		Globals.defaultCT2BtnPosP1[3] = new Vector2(Screen.width/2.0f - buttonSize.x/2, Screen.height-buttonSize.y*2);
		Globals.defaultCT2BtnSizeP1 = 1.0f;
		
		Globals.defaultCT2BtnPosP2 = new Vector2[4];
		Globals.defaultCT2BtnPosP2[0] = new Vector2(Screen.width/2.0f - buttonSize.x - buttonSize.x/2, Screen.height-buttonSize.y-buttonSize.y/4);
		Globals.defaultCT2BtnPosP2[1] = new Vector2(Screen.width/2.0f + buttonSize.x/2, Screen.height-buttonSize.y-buttonSize.y/4);
		Globals.defaultCT2BtnPosP2[2] = new Vector2(Screen.width/2.0f - buttonSize.x/2, Screen.height-buttonSize.y);
		Globals.defaultCT2BtnPosP2[3] = new Vector2(Screen.width/2.0f - buttonSize.x/2, Screen.height-buttonSize.y*2);
		Globals.defaultCT2BtnSizeP2 = 1.0f;
		
		Globals.defaultCT3BtnPosP1 = new Vector2(Screen.width/2.0f - buttonSize.x/2, Screen.height-buttonSize.y*2);
		Globals.defaultCT3BtnPosP2 = new Vector2(Screen.width/2.0f - buttonSize.x/2, Screen.height-buttonSize.y*2);
		
		Globals.defaultColorP1 = 3;
		Globals.defaultColorP2 = 9;
		
		if(!PlayerPrefs.HasKey("FirstStart")){
			Sys.SaveInt("FirstStart", 1);
			
			Sys.SaveBool("SettingsVibro", false);
			Sys.SaveBool("SettingsSound", true);
			Sys.SaveInt("ctrlTypeP1", 0);
			Sys.SaveInt("ctrlTypeP2", 0);
			
			// Key names append the slot index to the player suffix, so slot 0 of player 1 is
			// cT2BtnPosP10. SaveVector2 then splits it into _X and _Y keys.
			Sys.SaveVector2("cT2BtnPosP10", Globals.defaultCT2BtnPosP1[0]);
			Sys.SaveVector2("cT2BtnPosP11", Globals.defaultCT2BtnPosP1[1]);
			Sys.SaveVector2("cT2BtnPosP12", Globals.defaultCT2BtnPosP1[2]);
			Sys.SaveVector2("cT2BtnPosP13", Globals.defaultCT2BtnPosP1[3]);
			Sys.SaveFloat("cT2BtnSizeP1", Globals.defaultCT2BtnSizeP1);
			
			Sys.SaveVector2("cT2BtnPosP20", Globals.defaultCT2BtnPosP2[0]);
			Sys.SaveVector2("cT2BtnPosP21", Globals.defaultCT2BtnPosP2[1]);
			Sys.SaveVector2("cT2BtnPosP22", Globals.defaultCT2BtnPosP2[2]);
			Sys.SaveVector2("cT2BtnPosP23", Globals.defaultCT2BtnPosP2[3]);
			Sys.SaveFloat("cT2BtnSizeP2", Globals.defaultCT2BtnSizeP2);	
			
			Sys.SaveVector2("cT3BtnPosP1", Globals.defaultCT3BtnPosP1);
			Sys.SaveVector2("cT3BtnPosP2", Globals.defaultCT3BtnPosP2);
			
			Sys.SaveInt("colorP1", Globals.defaultColorP1);
			Sys.SaveInt("colorP2", Globals.defaultColorP2);
			
			Sys.SaveInt("StoryLevel", 0);
		}
	}
	public void Start () {
	}
	public void Update () {
	}
}
