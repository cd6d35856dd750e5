/*
 * Drives a uGUI menu by switching screen GameObjects on and off and tracking the open screen in
 * menuState, which Update reads so the Escape key steps back one level. Start reads the saved
 * story progress and rate counter, sets the duel level count and picks the language panel. Public
 * methods move the duel level selector, store settings, and fill the shared LoadParameters from
 * the Helper object before loading a game scene. Null checks on optional references let the
 * component run with only some of its fields assigned.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System;

[System.Serializable]
public class MenuFuncs : MonoBehaviour
{
	private LoadParameters parameters;

	public Image imgPreviewLevel1P;
	public Image imgPreviewLevel2P;

	/// <summary>
	/// Zero-based index into pvpLevelSprite and pvpLevelName; the scene build index is one higher.
	/// </summary>
	int pvpLevelNum;	

	public Sprite [] pvpLevelSprite ;
	public string [] pvpLevelName ;

	public Button btnContinue;
	public GameObject btnSoundOn;
	public GameObject btnSoundOff;
	public GameObject btnVibroOn;
	public GameObject btnVibroOff;

	public GameObject scrMain;
	public GameObject scrStory;
	public GameObject scrNewGameConfirm;
	public GameObject scrDuel;
	public GameObject scrDuelP1;
	public GameObject scrDuelP2;
	public GameObject scrSettings;
	public GameObject socialPanelRus;
	public GameObject socialPanelEng;
	public GameObject scrExit;
	public GameObject scrLoading;
	public GameObject scrRateApp;

	public Text txtLevelNameP1;
	public Text txtLevelNameP2;
	public Text txtLevelCounterP1;
	public Text txtLevelCounterP2;

	public GameObject levelNormalContainerP1;//контейнер для дальнейшего добавления уровней
	public GameObject levelBuyThisAppContainerP1;

	public GameObject levelNormalContainerP2;
	public GameObject levelBuyThisAppContainerP2;


	int enemiesCount;
	int difficulty;
	
	int storyProgress;
	
	/// <summary>
	/// 0 main, 1 to 4 the first-level screens, 11 new-game confirmation, 21 and 22 duel setup, -999
	/// rate screen, which turns off Escape.
	/// </summary>
	int menuState;
	int back;
	
	public void Start()
	{

		pvpLevelNum = 0;	
		enemiesCount = 1;
		difficulty = 1;


		Globals.maxPvPLevels = 8;

		parameters = GameObject.Find("Helper").GetComponent<LoadParameters>();

		storyProgress = Sys.LoadInt("StoryLevel");
		
		// If this key exists, whatever its value, the selectable duel levels rise from 8 to 9.
		if(PlayerPrefs.HasKey("SecretLevel555"))
		{
			Globals.maxPvPLevels = 9;
		}


		// Without saved story progress, the Continue button is disabled if it is assigned.
		if(storyProgress == 0 && btnContinue) btnContinue.interactable = false;
			
		SetPreviewImage();
		if(socialPanelRus)
		if(Application.systemLanguage == SystemLanguage.Russian)
		{
			socialPanelRus.SetActive(true);
			socialPanelEng.SetActive(false);
		}
		else
		{
			socialPanelRus.SetActive(false);
			socialPanelEng.SetActive(true);			
		}
		// Above 2, the rate screen replaces the main one; ResetRateCounter stores 0 and NeverRate
		// stores -2, both below this threshold.
		if(Sys.LoadInt("rateCounter") > 2)
		{
			scrRateApp.SetActive(true);
			scrMain.SetActive(false);
			menuState = -999;
		}
		if(imgPreviewLevel1P)AdsController.ShowBanner();
	}
	
	public void Update()
	{
		// Escape steps back one level per press, and only when scrMain is set and the rate screen
		// is not open: 11 returns to story, 21 and 22 to duel, any first-level screen to main, and
		// main opens the exit confirmation.
		if(Input.GetKeyDown(KeyCode.Escape) && scrMain && menuState != -999)
		if(menuState == 0)
		{
			scrMain.SetActive(false);
			scrExit.SetActive(true);
			menuState = 4;
		}
		else
		if(menuState == 1 || menuState == 2 || menuState == 3 || menuState == 4)
		{
			scrStory.SetActive(false);
			scrDuel.SetActive(false);
			scrSettings.SetActive(false);
			scrExit.SetActive(false);
			
			scrMain.SetActive(true);
			menuState = 0;
		}
		else
		if(menuState == 21 || menuState == 22)
		{
			scrDuelP1.SetActive(false);
			scrDuelP2.SetActive(false);
					
			scrDuel.SetActive(true);
			menuState = 2;
		}
		else
		if(menuState == 11)
		{
			scrNewGameConfirm.SetActive(false);
			scrStory.SetActive(true);
			menuState = 1;
		}
	}

	
	public void ResetRateCounter()
	{
		Sys.SaveInt("rateCounter", 0);
	}
	
	public void NeverRate()
	{
		Sys.SaveInt("rateCounter", -2);		
	}
	
	public void SetMenuState(int state)
	{
		menuState = state;
	}

	public void NextLevel()
	{	
		pvpLevelNum++;
		
		// Mathf.Repeat wraps both ways: with 8 levels, 7 + 1 becomes 0 and 0 - 1 becomes 7.
		// Indices above 2 show the BuyThisApp containers instead of the normal ones.
		pvpLevelNum = (int)Mathf.Repeat(pvpLevelNum, Globals.maxPvPLevels);//максимальное кол-во доступных уровней
		
		SetPreviewImage();
		if(pvpLevelNum>2){
			levelNormalContainerP1.SetActive(false);
			levelNormalContainerP2.SetActive(false);

			levelBuyThisAppContainerP1.SetActive(true);
			levelBuyThisAppContainerP2.SetActive(true);
		}
		else{
			levelNormalContainerP1.SetActive(true);
			levelNormalContainerP2.SetActive(true);
			
			levelBuyThisAppContainerP1.SetActive(false);
			levelBuyThisAppContainerP2.SetActive(false);
		}
	}
	
	public void PrevLevel()
	{
		pvpLevelNum--;
		
		// Same wrap and container switch as NextLevel, moving the other way.
		pvpLevelNum = (int)Mathf.Repeat(pvpLevelNum, Globals.maxPvPLevels);//максимальное кол-во доступных уровней
		
		SetPreviewImage();
		if(pvpLevelNum>2){
			levelNormalContainerP1.SetActive(false);
			levelNormalContainerP2.SetActive(false);
			
			levelBuyThisAppContainerP1.SetActive(true);
			levelBuyThisAppContainerP2.SetActive(true);
		}
		else{
			levelNormalContainerP1.SetActive(true);
			levelNormalContainerP2.SetActive(true);
			
			levelBuyThisAppContainerP1.SetActive(false);
			levelBuyThisAppContainerP2.SetActive(false);
		}
	}
	
	public void SetPreviewImage()
	{
		if(imgPreviewLevel1P)
		{
			imgPreviewLevel1P.sprite = pvpLevelSprite[pvpLevelNum];
			imgPreviewLevel2P.sprite = pvpLevelSprite[pvpLevelNum];
			
			txtLevelNameP1.text = pvpLevelName[pvpLevelNum];
			txtLevelNameP2.text = pvpLevelName[pvpLevelNum];
			
			// Shows a one-based position, so index 2 gives 3/8. Both arrays need at least
			// maxPvPLevels entries.
			txtLevelCounterP1.text = "" + (pvpLevelNum+1)+ "/"+Globals.maxPvPLevels;
			txtLevelCounterP2.text = "" + (pvpLevelNum+1)+ "/"+Globals.maxPvPLevels;
		}
	}
	
	public void SetEnemiesCount(int num)
	{
		enemiesCount = num;
	}
	
	public void SetDifficulty(int val)
	{
		difficulty = val;
	}
	
	public void StartDuelPvE()
	{
		// Build index is index + 1, so the first duel level is scene 1. LoadScene completes on a
		// later frame, so the banner call after it still runs.
		parameters.level = pvpLevelNum+1;
		parameters.gameMode = 1;
		parameters.newGame = false;
		parameters.difficulty = difficulty;
		parameters.botsNum = enemiesCount;
		scrLoading.SetActive(true);
		SceneManager.LoadScene(parameters.level);
		AdsController.HideBanner();
	}
	
	public void StartDuelPvP()
	{
		parameters.level = pvpLevelNum+1;
		parameters.gameMode = 2;
		parameters.newGame = false;
		parameters.difficulty = 0;
		parameters.botsNum = 0;
		scrLoading.SetActive(true);
		SceneManager.LoadScene(parameters.level);
		AdsController.HideBanner();
	}
	
	public void StartNewGame()
	{
		// Story always uses scene 4; StartNewGame and LoadGame differ only in newGame.
		parameters.level = 4;
		parameters.gameMode = 3;
		parameters.newGame = true;
		parameters.difficulty = 1;
		parameters.botsNum = 0;
		scrLoading.SetActive(true);
		AdsController.HideBanner();
		SceneManager.LoadScene(parameters.level);
	}
	
	public void LoadGame()
	{
		parameters.level = 4;
		parameters.gameMode = 3;
		parameters.newGame = false;
		parameters.difficulty = 1;
		parameters.botsNum = 0;
		scrLoading.SetActive(true);
		AdsController.HideBanner();
		SceneManager.LoadScene(parameters.level);
	}
	
	public void QuitToMainMenu()
	{
		Globals.ClearGame();
		
		SceneManager.LoadScene(0);
		// The scene loads on the next frame, so the object named GameController is still found
		// here and destroyed.
		GameObject.Destroy(GameObject.Find("GameController"));
	}
	
	public void RestartStory()
	{
		Globals.ClearGame();
		Globals.RestartGame();
		
		AdsController.HideBanner();
	}
	
	public void SettingVibro(bool state)
	{
		Settings.vibro = state;
		Sys.SaveBool("SettingsVibro", Settings.vibro);
	}
	
	public void SettingSound(bool state)
	{	
		Settings.sound = state;
		Sys.SaveBool("SettingsSound", Settings.sound);
		if(state) AudioListener.volume = Sys.BoolToInt(true);
		else AudioListener.volume = Sys.BoolToInt(false);		
	}

	public void UpdateSettingButtons()
	{
			// Shows exactly one of each on/off pair to match the stored flags, and applies the
			// sound flag to the listener volume.
			btnSoundOn.SetActive(Settings.sound);
			btnSoundOff.SetActive(!Settings.sound);
			
			btnVibroOn.SetActive(Settings.vibro);
			btnVibroOff.SetActive(!Settings.vibro);
			
			AudioListener.volume = Sys.BoolToInt(Settings.sound);
	}
	
	public void CheckSavedGame()
	{
		// With saved progress, it asks for confirmation and sets state 11 so Escape returns to the
		// story screen; otherwise it starts at once.
		if (storyProgress > 0)
		{
			scrNewGameConfirm.SetActive(true);
			menuState = 11;
		}
		else StartNewGame();
	}
	
	public void OpenUrl(string url)
	{
		Application.OpenURL(url);
	}
	
	public void ExitGame()
	{
		Application.Quit();
	}
}
