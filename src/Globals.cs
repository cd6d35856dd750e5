/*
 * Static state shared by the scripts and kept across scene loads. Data, Effects and
 * StoryController publish themselves here on Awake, and Stickman records Player1. Tuning values,
 * level bounds, the level and mode numbers, flags and default control layouts sit beside them.
 * ClearGame resets what a new game must not inherit, and RestartGame reloads the current level.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Globals {
	public static Data data;
	public static Effects effects;
	public static StoryController storyController;
	public static GameObject player1;
	
	public static float controlForce = 30f;
	public static float loudSound = 1f;
	public static int aiCastFilter = 1 << 0;
	
	public static float levelWidth = 20f;
	public static float levelLF = -10f;
	public static float levelRT = 10f;
	public static int levelNum;
	public static int gameMode;
	
	public static int maxPvPLevels = 8;
	public static bool paused;
	public static bool gameOver;
	public static bool gameMenuEnabled = true;
	public static bool collisionsEnabled = true;
	
	public static Vector2[] defaultCT2BtnPosP1;
	public static Vector2[] defaultCT2BtnPosP2;
	public static float defaultCT2BtnSizeP1;
	public static float defaultCT2BtnSizeP2;
	public static Vector2 defaultCT3BtnPosP1;
	public static Vector2 defaultCT3BtnPosP2;
	public static int defaultColorP1;
	public static int defaultColorP2;
	
	public static void ClearGame() {
		// Statics survive scene loads, so the fighter and waypoint lists are emptied here or the
		// old entries would remain.
		Stickman.collection = new Stickman[0];
		Waypoint.collection = new Waypoint[0];
		Stickman.botCount = 0;
		gameOver = false;
		paused = false;
		Time.timeScale = 1;
	}
	
	public static void RestartGame() {
		// levelNum doubles as the scene build index, so loading it restarts the same level.
		SceneManager.LoadScene(levelNum);
	}
}
