using UnityEngine;

public class LoadParameters : MonoBehaviour {
	public int[] menuTree = new int[10];
	public int menuTreePosition;
	public bool newGame;
	public int difficulty;
	public int botsNum;
	
	// The level and the mode are read by the loaded level as Globals.levelNum and Globals.gameMode.
	public int level { get { return Globals.levelNum; } set { Globals.levelNum = value; } }
	public int gameMode { get { return Globals.gameMode; } set { Globals.gameMode = value; } }
}
