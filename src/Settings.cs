/*
 * On Start it copies saved values into statics that other scripts read: two flags, four positions
 * and a size for each player's controls, and one more position per player.
 */
using UnityEngine;

public class Settings : MonoBehaviour {
	public static bool vibro;
	public static bool sound;
	public static Vector2[] cT2BtnPosP1 = new Vector2[4];
	public static Vector2[] cT2BtnPosP2 = new Vector2[4];
	public static float cT2BtnSizeP1;
	public static float cT2BtnSizeP2;
	public static Vector2 cT3BtnPosP1;
	public static Vector2 cT3BtnPosP2;
	
	public void Start () {
		vibro = Sys.LoadBool("SettingsVibro");
		sound = Sys.LoadBool("SettingsSound");
		for (int i = 0; i < 4; i++) {
			// Keys carry the index as a suffix, so slot 2 of player 1 reads "cT2BtnPosP12".
			cT2BtnPosP1[i] = Sys.LoadVector2("cT2BtnPosP1" + i);
			cT2BtnPosP2[i] = Sys.LoadVector2("cT2BtnPosP2" + i);
		}
		cT2BtnSizeP1 = Sys.LoadFloat("cT2BtnSizeP1");
		cT2BtnSizeP2 = Sys.LoadFloat("cT2BtnSizeP2");
		cT3BtnPosP1 = Sys.LoadVector2("cT3BtnPosP1");
		cT3BtnPosP2 = Sys.LoadVector2("cT3BtnPosP2");
	}
}
