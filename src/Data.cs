/*
 * A component holding many Texture fields and two GameObject references. On Awake it stores itself
 * in Globals.data, so other scripts reach the current scene's copy without a lookup. In this
 * program Scenes.Blank fills every Texture field with a blank, and the arena sets stickman to the
 * fighter prefab.
 */
using UnityEngine;

public class Data : MonoBehaviour {
	public Texture texGameLogo;
	public Texture texDifficulty;
	public Texture texEnemies;
	public Texture texAreYoySure;
	public Texture btnStory;
	public Texture btnDuel;
	public Texture btnSettings;
	public Texture btnExit;
	public Texture btnContinue;
	public Texture btnNewGame;
	public Texture btnBack;
	public Texture btn1Player;
	public Texture btn2Players;
	public Texture btnCircle;
	public Texture btnSoccer;
	public Texture btnUnderwater;
	public Texture btnBattleRoom;
	public Texture btnQuake;
	public Texture btnStreet;
	public Texture btnPacMan;
	public Texture btnCube;
	public Texture btnMatrix;
	public Texture btnEasy;
	public Texture btnMedium;
	public Texture btnHard;
	public Texture btn1;
	public Texture btn2;
	public Texture btn3;
	public Texture btn4;
	public Texture btnVibroOnIcon;
	public Texture btnVibroOffIcon;
	public Texture btnSoundOnIcon;
	public Texture btnSoundOffIcon;
	public Texture btnYes;
	public Texture btnNo;
	public Texture texJoyBG;
	public Texture texJoyBtn;
	public Texture btnLf;
	public Texture btnRt;
	public Texture btnDn;
	public Texture btnUp;
	public Texture texMarkBG;
	
	public GameObject stickman;
	public GameObject healthRegenerator;
	
	/// <summary>
	/// Both the menu and the arena add a Data, so each scene load replaces the reference with the
	/// new scene's copy.
	/// </summary>
	public void Awake () {
		Globals.data = this;
	}
}
