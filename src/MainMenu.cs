/*
 * Draws an immediate-mode GUI menu that takes the player through story, duel, settings and exit
 * screens, and passes the choices to the shared LoadParameters component on the Helper object.
 * OnGUI only draws the screen for the current menuState and records the pressed button as a code
 * in menuBtn. Update then acts on that code once: it changes menuState or parameters, loads a
 * scene or quits, and then clears the code and the change flags. Moving forward pushes the screen
 * being left onto parameters.menuTree, and the back code pops it, so a nested screen returns to
 * whichever screen led to it.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

[System.Serializable]
public class MainMenu : MonoBehaviour
{
	/// <summary>
	/// Button sizes in pixels, set once in Start from the screen height; only btnSize512 also
	/// carries btnScale.
	/// </summary>
	Vector2 btnSize512;
	Vector2 btnSize256;
	Vector2 btnSize128;
	
	Vector2 btnOffset;
	float btnScale;

	/// <summary>
	/// Code of the button pressed in OnGUI, or 0 when none; Update reads it and resets it. Codes 1
	/// to 4 are main entries, two-digit codes belong to the story, duel, settings and exit screens,
	/// 1001-1009 are levels, 2001-2003 are difficulties and 3001-3004 are enemy counts.
	/// </summary>
	int menuBtn;
	/// <summary>
	/// Which screen OnGUI draws: 0 main, 1 story, 2 duel, 3 settings, 4 exit confirmation, 100
	/// level choice, 300 enemy count, 200 difficulty.
	/// </summary>
	int menuState;
	
	/// <summary>
	/// Set in OnGUI together with a level, difficulty or enemy-count code, so that Update runs the
	/// follow-up step after it stores the value; cleared at the end of every Update.
	/// </summary>
	bool levelChanged;
	bool difficultyChanged;
	bool enemiesChanged;
	
	LoadParameters parameters;

	/// <summary>
	/// Shared code for every Back and No button; its value only has to differ from all other button
	/// codes.
	/// </summary>
	int back;
	public void Start()
	{
		back = 900999;
		
		btnScale = 0.8f;
		// Every size is scaled by Screen.height/1280, so layouts keep their proportions to the
		// height, not the width. At a height of 1280, btnSize512 is 409.6 by 102.4, btnSize256 is
		// 256 by 128 and btnSize128 is 128 by 128.
		btnSize512 = new Vector2(512*(Screen.height/1280.0f)*btnScale, 128*(Screen.height/1280.0f)*btnScale);
		btnSize256 = new Vector2(256*(Screen.height/1280.0f), 128*(Screen.height/1280.0f));
		btnSize128 = new Vector2(128*(Screen.height/1280.0f), 128*(Screen.height/1280.0f));

		// Moves every menu element 80 height-scaled units up, because GUI y grows downward.
		btnOffset = new Vector2(0*(Screen.height/1280.0f), -80*(Screen.height/1280.0f));

		menuBtn = 0;
		menuState = 0;

		// A GameObject named Helper with a LoadParameters component must exist in the scene;
		// Update writes the menu choices into it before loading scenes.
		parameters = GameObject.Find("Helper").GetComponent<LoadParameters>();
		AdsController.ShowBanner();		
	}
	
	public void OnGUI()
	{
		float screenCoof = Screen.height/1280.0f;
		// The logo is drawn on every screen at 1.4 times its texture size, scaled by height,
		// centred horizontally and 10 scaled units from the top.
		GUI.DrawTexture(new Rect(Screen.width/2-Globals.data.texGameLogo.width*1.4f*screenCoof/2, 10*screenCoof, Globals.data.texGameLogo.width*1.4f*screenCoof, Globals.data.texGameLogo.height*1.4f*screenCoof), Globals.data.texGameLogo, ScaleMode.ScaleToFit);

		if(menuState == 0)
		{
			// Wide buttons are centred and stacked up from the bottom: row k sits at Screen.height
			// - k*btnSize512.y + btnOffset.y. At a height of 1280, Story (k = 4) lands at y 790.4
			// and Exit (k = 1) at 1097.6, and each row touches the next.
			if(GameUI.Button(new Rect(Screen.width/2-btnSize512.x/2+btnOffset.x, Screen.height-btnSize512.y*4+btnOffset.y, btnSize512.x, btnSize512.y), "btnStory", Globals.data.btnStory)) menuBtn = 1;			
			if(GameUI.Button(new Rect(Screen.width/2-btnSize512.x/2+btnOffset.x, Screen.height-btnSize512.y*3+btnOffset.y, btnSize512.x, btnSize512.y), "btnDuel", Globals.data.btnDuel)) menuBtn = 2;
			if(GameUI.Button(new Rect(Screen.width/2-btnSize512.x/2+btnOffset.x, Screen.height-btnSize512.y*2+btnOffset.y, btnSize512.x, btnSize512.y), "btnSettings", Globals.data.btnSettings)) menuBtn = 3;
			if(GameUI.Button(new Rect(Screen.width/2-btnSize512.x/2+btnOffset.x, Screen.height-btnSize512.y+btnOffset.y, btnSize512.x, btnSize512.y), "btnExit", Globals.data.btnExit)) menuBtn = 4;
		}
		if(menuState == 1)
		{
			if(GameUI.Button(new Rect(Screen.width/2-btnSize512.x/2+btnOffset.x, Screen.height-btnSize512.y*4+btnOffset.y, btnSize512.x, btnSize512.y), "btnContinue", Globals.data.btnContinue)) menuBtn = 11;	
			if(GameUI.Button(new Rect(Screen.width/2-btnSize512.x/2+btnOffset.x, Screen.height-btnSize512.y*3+btnOffset.y, btnSize512.x, btnSize512.y), "btnNewGame", Globals.data.btnNewGame)) menuBtn = 12;	
			if(GameUI.Button(new Rect(Screen.width/2-btnSize512.x/2+btnOffset.x, Screen.height-btnSize512.y+btnOffset.y, btnSize512.x, btnSize512.y), "btnBack0From1", Globals.data.btnBack)) menuBtn = back;					
		}
		if(menuState == 2)
		{
			if(GameUI.Button(new Rect(Screen.width/2-btnSize512.x/2+btnOffset.x, Screen.height-btnSize512.y*4+btnOffset.y, btnSize512.x, btnSize512.y), "btn1Player", Globals.data.btn1Player)) menuBtn = 21;	
			if(GameUI.Button(new Rect(Screen.width/2-btnSize512.x/2+btnOffset.x, Screen.height-btnSize512.y*3+btnOffset.y, btnSize512.x, btnSize512.y), "btn2Players", Globals.data.btn2Players)) menuBtn = 22;
			if(GameUI.Button(new Rect(Screen.width/2-btnSize512.x/2+btnOffset.x, Screen.height-btnSize512.y+btnOffset.y, btnSize512.x, btnSize512.y), "btnBack0From2", Globals.data.btnBack)) menuBtn = back;	
		}
		if(menuState == 100)
		{
			// Level buttons fill rows 11 down to 3. The last digit of the code is the level Update
			// stores, so btnCube (1002) gives level 2, and levelChanged makes Update move past
			// this screen in the same frame.
			if(GameUI.Button(new Rect(Screen.width/2-btnSize512.x/2+btnOffset.x, Screen.height-btnSize512.y*11+btnOffset.y, btnSize512.x, btnSize512.y), "btnCircle", Globals.data.btnCircle)) {menuBtn = 1009; levelChanged = true;}
			if(GameUI.Button(new Rect(Screen.width/2-btnSize512.x/2+btnOffset.x, Screen.height-btnSize512.y*10+btnOffset.y, btnSize512.x, btnSize512.y), "btnSoccer", Globals.data.btnSoccer)) {menuBtn = 1008; levelChanged = true;}
			if(GameUI.Button(new Rect(Screen.width/2-btnSize512.x/2+btnOffset.x, Screen.height-btnSize512.y*9+btnOffset.y, btnSize512.x, btnSize512.y), "btnUnderwater", Globals.data.btnUnderwater)) {menuBtn = 1007; levelChanged = true;}
			if(GameUI.Button(new Rect(Screen.width/2-btnSize512.x/2+btnOffset.x, Screen.height-btnSize512.y*8+btnOffset.y, btnSize512.x, btnSize512.y), "btnBattleRoom", Globals.data.btnBattleRoom)) {menuBtn = 1006; levelChanged = true;}
			if(GameUI.Button(new Rect(Screen.width/2-btnSize512.x/2+btnOffset.x, Screen.height-btnSize512.y*7+btnOffset.y, btnSize512.x, btnSize512.y), "btnQuake", Globals.data.btnQuake)) {menuBtn = 1005; levelChanged = true;}	
			if(GameUI.Button(new Rect(Screen.width/2-btnSize512.x/2+btnOffset.x, Screen.height-btnSize512.y*6+btnOffset.y, btnSize512.x, btnSize512.y), "btnStreet", Globals.data.btnStreet)) {menuBtn = 1004; levelChanged = true;}
			if(GameUI.Button(new Rect(Screen.width/2-btnSize512.x/2+btnOffset.x, Screen.height-btnSize512.y*5+btnOffset.y, btnSize512.x, btnSize512.y), "btnPacMan", Globals.data.btnPacMan)) {menuBtn = 1003; levelChanged = true;}
			if(GameUI.Button(new Rect(Screen.width/2-btnSize512.x/2+btnOffset.x, Screen.height-btnSize512.y*4+btnOffset.y, btnSize512.x, btnSize512.y), "btnCube", Globals.data.btnCube)) {menuBtn = 1002; levelChanged = true;}	
			if(GameUI.Button(new Rect(Screen.width/2-btnSize512.x/2+btnOffset.x, Screen.height-btnSize512.y*3+btnOffset.y, btnSize512.x, btnSize512.y), "btnMatrix", Globals.data.btnMatrix)) {menuBtn = 1001; levelChanged = true;}
			if(GameUI.Button(new Rect(Screen.width/2-btnSize512.x/2+btnOffset.x, Screen.height-btnSize512.y+btnOffset.y, btnSize512.x, btnSize512.y), "btnBackFrom100", Globals.data.btnBack)) menuBtn = back;			
		}
		if(menuState == 200)
		{
			Vector2 texDiffSize = new Vector2(Globals.data.texDifficulty.width*screenCoof, Globals.data.texDifficulty.height*screenCoof);						
			// The heading image ends exactly where the Easy button on row 5 begins, because its
			// own height is subtracted from that row's top.
			GUI.DrawTexture(new Rect(Screen.width/2-texDiffSize.x/2+btnOffset.x, Screen.height-btnSize512.y*5+btnOffset.y-texDiffSize.y, texDiffSize.x, texDiffSize.y), Globals.data.texDifficulty, ScaleMode.ScaleToFit);
			if(GameUI.Button(new Rect(Screen.width/2-btnSize512.x/2+btnOffset.x, Screen.height-btnSize512.y*5+btnOffset.y, btnSize512.x, btnSize512.y), "btnEasy", Globals.data.btnEasy)) {menuBtn = 2001; difficultyChanged = true;}
			if(GameUI.Button(new Rect(Screen.width/2-btnSize512.x/2+btnOffset.x, Screen.height-btnSize512.y*4+btnOffset.y, btnSize512.x, btnSize512.y), "btnMedium", Globals.data.btnMedium)) {menuBtn = 2002; difficultyChanged = true;}
			if(GameUI.Button(new Rect(Screen.width/2-btnSize512.x/2+btnOffset.x, Screen.height-btnSize512.y*3+btnOffset.y, btnSize512.x, btnSize512.y), "btnHard", Globals.data.btnHard)) {menuBtn = 2003; difficultyChanged = true;}		
			if(GameUI.Button(new Rect(Screen.width/2-btnSize512.x/2+btnOffset.x, Screen.height-btnSize512.y+btnOffset.y, btnSize512.x, btnSize512.y), "btnBackFrom200", Globals.data.btnBack)) menuBtn = back;					
		}
		if(menuState == 300)
		{
			Vector2 texEnemiesSize = new Vector2(Globals.data.texEnemies.width*screenCoof, Globals.data.texEnemies.height*screenCoof);						
			GUI.DrawTexture(new Rect(Screen.width/2-texEnemiesSize.x/2+btnOffset.x, Screen.height-btnSize512.y*4.5f+btnOffset.y-texEnemiesSize.y, texEnemiesSize.x, texEnemiesSize.y), Globals.data.texEnemies, ScaleMode.ScaleToFit);
			// Four square buttons sit side by side at x = W/2 - 2s, W/2 - s, W/2 and W/2 + s,
			// where s is btnSize128.x, so the group of width 4s is centred; the row sits 3.5
			// button heights above the bottom.
			if(GameUI.Button(new Rect(Screen.width/2-btnSize128.x*2+btnOffset.x, Screen.height-btnSize128.y*3.5f+btnOffset.y, btnSize128.x, btnSize128.y), "btn1", Globals.data.btn1)) {menuBtn = 3001; enemiesChanged = true;}
			if(GameUI.Button(new Rect(Screen.width/2-btnSize128.x+btnOffset.x, Screen.height-btnSize128.y*3.5f+btnOffset.y, btnSize128.x, btnSize128.y), "btn2", Globals.data.btn2)) {menuBtn = 3002; enemiesChanged = true;}
			if(GameUI.Button(new Rect(Screen.width/2+btnOffset.x, Screen.height-btnSize128.y*3.5f+btnOffset.y, btnSize128.x, btnSize128.y), "btn3", Globals.data.btn3)) {menuBtn = 3003; enemiesChanged = true;}
			if(GameUI.Button(new Rect(Screen.width/2+btnSize128.x+btnOffset.x, Screen.height-btnSize128.y*3.5f+btnOffset.y, btnSize128.x, btnSize128.y), "btn4", Globals.data.btn4)) {menuBtn = 3004; enemiesChanged = true;}		
			if(GameUI.Button(new Rect(Screen.width/2-btnSize512.x/2+btnOffset.x, Screen.height-btnSize512.y+btnOffset.y, btnSize512.x, btnSize512.y), "btnBackFrom300", Globals.data.btnBack)) menuBtn = back;					
		}
		if(menuState == 3)
		{
			if(Settings.vibro)
			{
				// The vibration icon ends at one third of the width and the sound icon starts at
				// two thirds. The on or off texture follows the current setting, and both textures
				// send the same toggle code.
				if(GameUI.Button(new Rect(Screen.width/3-btnSize128.x+btnOffset.x, Screen.height-btnSize128.y*3+btnOffset.y, btnSize128.x, btnSize128.y), "btnVibroOnIcon", Globals.data.btnVibroOnIcon)) menuBtn = 31;
			}
			else
			if(GameUI.Button(new Rect(Screen.width/3-btnSize128.x+btnOffset.x, Screen.height-btnSize128.y*3+btnOffset.y, btnSize128.x, btnSize128.y), "btnVibroOffIcon", Globals.data.btnVibroOffIcon)) menuBtn = 31;
			
			if(Settings.sound)
			{
				if(GameUI.Button(new Rect(Screen.width/3*2+btnOffset.x, Screen.height-btnSize128.y*3+btnOffset.y, btnSize128.x, btnSize128.y), "btnSoundOnIcon", Globals.data.btnSoundOnIcon)) menuBtn = 32;
			}
			else
			if(GameUI.Button(new Rect(Screen.width/3*2+btnOffset.x, Screen.height-btnSize128.y*3+btnOffset.y, btnSize128.x, btnSize128.y), "btnSoundOffIcon", Globals.data.btnSoundOffIcon)) menuBtn = 32;
					
			if(GameUI.Button(new Rect(Screen.width/2-btnSize512.x/2+btnOffset.x, Screen.height-btnSize512.y+btnOffset.y, btnSize512.x, btnSize512.y), "btnBackToMainScreen3", Globals.data.btnBack)) menuBtn = back;						
		}		
		if(menuState == 4)
		{
			// The confirmation text starts at two thirds of the height; Yes is flush left and No
			// flush right, one and a half button heights below it.
			GUI.DrawTexture(new Rect(Screen.width/2-Globals.data.texAreYoySure.width*screenCoof/2+btnOffset.x, Screen.height/1.5f+btnOffset.y, Globals.data.texAreYoySure.width*screenCoof, Globals.data.texAreYoySure.height*screenCoof), Globals.data.texAreYoySure, ScaleMode.ScaleToFit);
			if(GameUI.Button(new Rect(0+btnOffset.x, Screen.height/1.5f+btnSize256.y*1.5f+btnOffset.y, btnSize256.x, btnSize256.y), "btnYes", Globals.data.btnYes)) menuBtn = 42;
			if(GameUI.Button(new Rect(Screen.width-btnSize256.x+btnOffset.x, Screen.height/1.5f+btnSize256.y*1.5f+btnOffset.y, btnSize256.x, btnSize256.y), "btnNo", Globals.data.btnNo)) menuBtn = back;						
		}
	}
	
	/// <summary>
	/// All checks run in sequence without else, and their order matters. Back is handled before new
	/// values are stored, and each level or difficulty is stored before the block that loads a
	/// scene with it.
	/// </summary>
	public void Update()
	{
		if(menuBtn == 1)
		{
			// Push the main screen (0) so that back returns to it; the other main entries do the
			// same.
			parameters.menuTree[parameters.menuTreePosition] = 0;
			parameters.menuTreePosition++;
			
			parameters.level=10; //для одного уровня
			menuState = 1;
		}
		if(menuBtn == 2) 
		{
			parameters.menuTree[parameters.menuTreePosition] = 0;
			parameters.menuTreePosition++;
			
			menuState = 2;
		}
		if(menuBtn == 3)
		{
			parameters.menuTree[parameters.menuTreePosition] = 0;
			parameters.menuTreePosition++;
			
			menuState = 3;
		}
		if(menuBtn == 4) 
		{
			parameters.menuTree[parameters.menuTreePosition] = 0;
			parameters.menuTreePosition++;
			
			menuState = 4;
		}
		
		if(menuBtn == 11)
		{
			// Story always runs with gameMode 3. Continue and New Game differ only in newGame, and
			// both load the scene whose build index is parameters.level, which was set when Story
			// was opened.
			parameters.gameMode = 3;
			parameters.newGame = false;
			SceneManager.LoadScene(parameters.level);
		}
		if(menuBtn == 12) 
		{
			parameters.gameMode = 3;
			parameters.newGame = true;
			SceneManager.LoadScene(parameters.level);
		}
		
		if(menuBtn == 21) 
		{
			// gameMode is 1 for btn1Player and 2 for btn2Players; both push the duel screen (2)
			// and open level choice.
			parameters.gameMode = 1;
			parameters.menuTree[parameters.menuTreePosition] = 2;
			parameters.menuTreePosition++;
			
			menuState = 100;
		}
		if(menuBtn == 22)
		{
			parameters.gameMode = 2;
			parameters.menuTree[parameters.menuTreePosition] = 2;
			parameters.menuTreePosition++;
			
			menuState = 100;
		}
		
		if(menuBtn == back)
		{
			// Pops the stack: the entry below the top becomes current and its slot is zeroed.
			// Returning to a choice screen also resets the value picked there. Trace: Duel, 1
			// Player, Cube, 3 enemies leaves menuTree 0, 2, 100, 300 at position 4, and one back
			// restores 300, sets position 3 and zeroes botsNum.
			menuState = parameters.menuTree[parameters.menuTreePosition-1];
			parameters.menuTreePosition--;
			parameters.menuTree[parameters.menuTreePosition] = 0;
			
			if(menuState == 100) parameters.level = 0;
			if(menuState == 200) parameters.difficulty = 0;
			if(menuState == 300) parameters.botsNum = 0;			
		}
		
		if(menuBtn == 1001) parameters.level=1;
		if(menuBtn == 1002) parameters.level=2;
		if(menuBtn == 1003) parameters.level=3;
		if(menuBtn == 1004) parameters.level=4;
		if(menuBtn == 1005) parameters.level=5;
		if(menuBtn == 1006) parameters.level=6;
		if(menuBtn == 1007) parameters.level=7;
		if(menuBtn == 1008) parameters.level=8;
		if(menuBtn == 1009) parameters.level=9;

		// Difficulty 1 to 3 and enemy count 1 to 4 come from the last digit of the code.
		if(menuBtn == 2001) parameters.difficulty=1;
		if(menuBtn == 2002) parameters.difficulty=2;
		if(menuBtn == 2003) parameters.difficulty=3;
		
		if(menuBtn == 3001) parameters.botsNum=1;
		if(menuBtn == 3002) parameters.botsNum=2;
		if(menuBtn == 3003) parameters.botsNum=3;
		if(menuBtn == 3004) parameters.botsNum=4;
		
		// In gameMode 1 a chosen level leads on to enemy choice and pushes the level screen. In
		// gameMode 2 the scene whose build index equals the level number loads at once.
		if(levelChanged)
		{
			if(parameters.gameMode == 1)
			{
				parameters.menuTree[parameters.menuTreePosition] = 100;
				parameters.menuTreePosition++;
				
				menuState = 300;
			}
			if(parameters.gameMode == 2) SceneManager.LoadScene(parameters.level);
		}
		// After the enemy count, its screen is pushed and difficulty choice opens; picking a
		// difficulty then loads the chosen level, which ends the flow.
		if(enemiesChanged)
		{
			parameters.menuTree[parameters.menuTreePosition] = 300;
			parameters.menuTreePosition++;
			
			menuState = 200;
		}
		if(difficultyChanged) SceneManager.LoadScene(parameters.level);
			
		if(menuBtn == 31)
		{
			// Each toggle is flipped and saved under its key at once, so the setting is kept.
			Settings.vibro = !Settings.vibro;
			Sys.SaveBool("SettingsVibro", Settings.vibro);
		}
		
		if(menuBtn == 32)
		{
			Settings.sound = !Settings.sound;
			Sys.SaveBool("SettingsSound", Settings.sound);
		}		
		
		if(menuBtn == 42) Application.Quit();
		// Clearing the code and the flags here makes each press act in only one Update.
		menuBtn = 0;
		
		levelChanged = false;
		difficultyChanged = false;
		enemiesChanged = false;
	}
}
