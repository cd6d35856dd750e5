/*
 * Drives the main menu through launches, clicks, key presses and direct MenuFuncs calls, then
 * checks preferences, Settings statics, LoadParameters, the loaded scene and console lines. Launch
 * restarts the engine and the game statics but keeps preferences, so repeated Launch calls in one
 * test stand for separate app runs. Scenes.Menu gives a clickable menu. UiMenu builds a MenuFuncs
 * whose screens and widgets are made by reflection. Ui and Param look up the live objects again
 * after each launch, because a launch replaces them.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class MenuTests : EngineTest {
	/// <summary>
	/// Default touch-button positions. The first launch is expected to save them under the
	/// cT2BtnPosP2 keys, and Settings reads them into cT2BtnPosP1; the fourth also serves as the
	/// cT3 position.
	/// </summary>
	static readonly Vector2[] Pads = { new Vector2(168, 1120), new Vector2(424, 1120), new Vector2(296, 1152), new Vector2(296, 1024) };

	// A new run: engine and statics start again, saved preferences stay.
	static void Launch(Action scene) {
		// Settings.sound and vibro start false here, so a true seen later can only come from the
		// saved preference.
		Host.Reset(); Globals.ClearGame(); RateInit.exist = false;
		Settings.sound = Settings.vibro = false; Settings.cT2BtnPosP1 = new Vector2[4];
		Host.Load(scene); Steps(1);
	}

	/// <summary>
	/// Routes Console output into a fresh writer so a test can search the lines printed for ads and
	/// phone actions.
	/// </summary>
	static StringWriter Out() { var w = new StringWriter(); Console.SetOut(w); return w; }

	// The uGUI menu scene: MenuFuncs gets its screens, images, texts and buttons.
	static void UiMenu() {
		GameObject helper = new GameObject("Helper");
		helper.AddComponent<LoadParameters>(); helper.AddComponent<RateInit>();
		GameObject gc = new GameObject("GameController");
		gc.AddComponent<FirstStart>(); gc.AddComponent<Settings>();
		MenuFuncs m = gc.AddComponent<MenuFuncs>();
		foreach (FieldInfo f in typeof(MenuFuncs).GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly)) {
			if (f.FieldType.IsArray) continue;
			GameObject go = new GameObject(f.Name);
			// scrMain is the only screen that starts active, and objects with "Buy" in their name
			// start hidden. Every other object starts active, which is the "TTFF" state Shown
			// expects at start.
			go.SetActive(f.Name == "scrMain" || !f.Name.StartsWith("scr") && !f.Name.Contains("Buy"));
			// GameObject fields take the object itself; any other field gets a new component of
			// the field's type on that object.
			f.SetValue(m, f.FieldType == typeof(GameObject) ? go : go.AddComponent(f.FieldType));
		}
		// Array fields were skipped above, so the carousel gets its eight sprites and names
		// "Arena1" to "Arena8" here.
		m.pvpLevelSprite = Enumerable.Range(0, 8).Select(i => new Sprite(new Vector2(1, 1))).ToArray();
		m.pvpLevelName = Enumerable.Range(1, 8).Select(i => "Arena" + i).ToArray();
	}

	static MenuFuncs Ui() => GameObject.Find("GameController").GetComponent<MenuFuncs>();
	/// <summary>
	/// Letters in the order P1 normal, P2 normal, P1 buy, P2 buy. "TTFF" means only the normal
	/// containers are shown.
	/// </summary>
	static string Shown(MenuFuncs m) => string.Concat(new[] { m.levelNormalContainerP1, m.levelNormalContainerP2, m.levelBuyThisAppContainerP1, m.levelBuyThisAppContainerP2 }.Select(g => g.activeSelf ? "T" : "F"));
	static LoadParameters Param() => GameObject.Find("Helper").GetComponent<LoadParameters>();

	[Fact]
	public void FirstLaunchSavesTheDefaults() {
		Launch(Scenes.Menu);
		Assert.Equal(new[] { 1, 0, 1, 0, 0, 3, 9, 0 }, new[] { "FirstStart", "SettingsVibro", "SettingsSound", "ctrlTypeP1", "ctrlTypeP2", "colorP1", "colorP2", "StoryLevel" }.Select(Sys.LoadInt));
		Assert.Equal(Pads, Enumerable.Range(0, 4).Select(i => Sys.LoadVector2("cT2BtnPosP2" + i)));
		Assert.Equal((1f, Pads[3]), (Sys.LoadFloat("cT2BtnSizeP2"), Sys.LoadVector2("cT3BtnPosP2")));
	}

	[Fact]
	public void SettingsReadTheSavedValuesAtStart() {
		Launch(Scenes.Menu);
		Assert.True(Settings.sound && !Settings.vibro);
		Assert.Equal(Pads, Settings.cT2BtnPosP1);
		Assert.Equal((1f, Pads[3]), (Settings.cT2BtnSizeP1, Settings.cT3BtnPosP1));
	}

	[Fact]
	public void SettingsIconsToggleAndSaveAndALaterLaunchKeepsThem() {
		Launch(Scenes.Menu);
		Click(360, 233.6f); // Settings
		Click(176, 400);    // vibro icon
		Click(544, 400);    // sound icon
		Assert.True(Settings.vibro && Sys.LoadBool("SettingsVibro"));
		Assert.False(Settings.sound || Sys.LoadBool("SettingsSound"));
		// Written straight to preferences, so the next launch shows that Settings reads stored
		// positions at start.
		Sys.SaveVector2("cT2BtnPosP10", new Vector2(10, 20)); // a button moved in the controls editor
		Launch(Scenes.Menu);
		Assert.True(Settings.vibro && !Settings.sound);
		Assert.Equal(new Vector2(10, 20), Settings.cT2BtnPosP1[0]);
	}

	[Fact]
	public void MainMenuStoryAndTwoPlayerFlowsLoadTheirScenes() {
		StringWriter log = Out();
		Launch(Scenes.Menu);
		// The banner line is logged during start-up, before any click.
		Assert.Contains("[ads] banner shown", log.ToString());
		LoadParameters p = Param();
		Click(360, 438.4f); Click(360, 438.4f); // Story, Continue
		Assert.Equal((10, 3, false), (Host.LastLoadedScene, Globals.gameMode, p.newGame));
		Launch(Scenes.Menu);
		p = Param();
		Click(360, 438.4f); Click(360, 336); // Story, New Game
		Assert.Equal((10, true), (Host.LastLoadedScene, p.newGame));
		Launch(Scenes.Menu);
		Click(360, 336); Click(360, 336); Click(360, 438.4f); // Duel, 2 Players, Cube
		Assert.Equal((2, 2), (Host.LastLoadedScene, Globals.gameMode));
	}

	[Fact]
	public void BackReturnsAndClearsThatScreensChoiceAndExitAsks() {
		StringWriter log = Out();
		Launch(Scenes.Menu);
		Click(360, 336); Click(360, 438.4f); Click(360, 336); Click(232, 464); // Duel, 1 Player, Matrix, 2 enemies
		LoadParameters p = Param();
		Assert.Equal(2, p.botsNum);
		Click(360, 131.2f); // Back
		// Back from the enemies screen returns to menu position 3 and resets botsNum to 0 but
		// keeps level 1. The next Back resets level too.
		Assert.Equal((3, 0, 1), (p.menuTreePosition, p.botsNum, p.level));
		Click(360, 131.2f);
		Assert.Equal((2, 0), (p.menuTreePosition, p.level));
		Click(360, 131.2f); Click(360, 131.2f);
		// Two more Backs from position 2 reach the main screen, where Back opens the exit prompt.
		Click(360, 131.2f); // Exit
		Click(592, 250);    // No
		Assert.DoesNotContain("quits", log.ToString());
		Click(360, 131.2f); // Exit: main screen is back
		Click(128, 250);    // Yes
		Assert.Contains("[phone] the game quits", log.ToString());
	}

	[Fact]
	public void DuelMenuStartsTheChosenArena() {
		StringWriter log = Out();
		Launch(UiMenu);
		MenuFuncs m = Ui();
		// The carousel starts at arena 1, so two NextLevel calls give "3/8" and sprite index 2.
		// Both players' labels change together.
		m.NextLevel(); m.NextLevel();
		Assert.Equal(("3/8", "Arena3"), (m.txtLevelCounterP2.text, m.txtLevelNameP1.text));
		Assert.Same(m.pvpLevelSprite[2], m.imgPreviewLevel2P.sprite);
		m.SetEnemiesCount(3); m.SetDifficulty(2);
		m.StartDuelPvE();
		// The loading screen shows at once. The scene is checked only after a step.
		Assert.True(m.scrLoading.activeSelf);
		Steps(1);
		LoadParameters p = Param();
		Assert.Equal((3, 1, 3, 2), (Host.LastLoadedScene, Globals.gameMode, p.botsNum, p.difficulty));
		Assert.Contains("[ads] banner hidden", log.ToString());
	}

	[Fact]
	public void ArenaCarouselWrapsAndShowsBuyContainersPastTheThird() {
		Launch(UiMenu);
		MenuFuncs m = Ui();
		// PrevLevel from arena 1 wraps to 8/8, and NextLevel from there wraps to 1/8.
		m.PrevLevel();
		Assert.Equal(("8/8", "Arena8"), (m.txtLevelCounterP1.text, m.txtLevelNameP2.text));
		m.NextLevel();
		Assert.Equal("1/8", m.txtLevelCounterP1.text);
		m.NextLevel(); m.NextLevel(); m.NextLevel();
		// Three more NextLevel calls from 1 reach arena 4, which shows the buy containers.
		// PrevLevel back to 3 shows the normal ones again.
		Assert.Equal("FFTT", Shown(m));
		m.PrevLevel();
		Assert.Equal("TTFF", Shown(m));
		m.StartDuelPvP();
		Steps(1);
		Assert.Equal((3, 2, 0), (Host.LastLoadedScene, Globals.gameMode, Param().botsNum));
	}

	[Fact]
	public void StoryStartsNewWithoutASaveAndAsksWithOne() {
		Launch(UiMenu);
		// With no saved StoryLevel, Continue is disabled and CheckSavedGame starts a new game
		// without asking.
		Assert.False(Ui().btnContinue.interactable);
		Ui().CheckSavedGame();
		Steps(1);
		Assert.Equal((4, 3, true), (Host.LastLoadedScene, Globals.gameMode, Param().newGame));
		Sys.SaveInt("StoryLevel", 2);
		Launch(UiMenu);
		MenuFuncs m = Ui();
		Assert.True(m.btnContinue.interactable);
		// With StoryLevel 2 saved, CheckSavedGame opens the confirmation instead of loading.
		m.SetMenuState(1); m.CheckSavedGame();
		Assert.True(m.scrNewGameConfirm.activeSelf);
		Input.PressKey(KeyCode.Escape); Steps(1);
		// Escape closes only the confirmation. LastLoadedScene is still -1 from this launch, so
		// nothing was loaded.
		Assert.True(m.scrStory.activeSelf && !m.scrNewGameConfirm.activeSelf && Host.LastLoadedScene == -1);
		m.LoadGame(); Steps(1);
		Assert.Equal((4, 3, false), (Host.LastLoadedScene, Globals.gameMode, Param().newGame));
	}

	[Fact]
	public void EscapeSettingsLanguageAndPhone() {
		StringWriter log = Out();
		CultureInfo culture = CultureInfo.CurrentCulture;
		// The culture is changed only around Launch because the social panel is chosen at
		// start-up. It is put back at once.
		CultureInfo.CurrentCulture = new CultureInfo("ru-RU");
		Launch(UiMenu);
		CultureInfo.CurrentCulture = culture;
		MenuFuncs m = Ui();
		Assert.True(m.socialPanelRus.activeSelf && !m.socialPanelEng.activeSelf);
		Input.PressKey(KeyCode.Escape); Steps(1);
		Assert.True(m.scrExit.activeSelf && !m.scrMain.activeSelf);
		Input.PressKey(KeyCode.Escape); Steps(1);
		Assert.True(m.scrMain.activeSelf && !m.scrExit.activeSelf);
		// With menu state 21 and scrDuelP1 shown, Escape returns to scrDuel.
		m.scrDuelP1.SetActive(true); m.SetMenuState(21);
		Input.PressKey(KeyCode.Escape); Steps(1);
		Assert.True(m.scrDuel.activeSelf && !m.scrDuelP1.activeSelf);
		m.SettingSound(false);
		// Turning sound off mutes the AudioListener and saves false at once.
		Assert.Equal((0f, false), (AudioListener.volume, Sys.LoadBool("SettingsSound")));
		m.UpdateSettingButtons();
		Assert.True(m.btnSoundOff.activeSelf && !m.btnSoundOn.activeSelf && m.btnVibroOff.activeSelf && !m.btnVibroOn.activeSelf);
		m.OpenUrl("http://x"); m.ExitGame();
		Assert.Contains("[phone] opens http://x\n[phone] the game quits", log.ToString());
	}

	[Fact]
	public void QuitToMainMenuAndRestartStoryClearTheGame() {
		Launch(UiMenu);
		// Leftovers of a finished match: pause and game-over flags, two bots, time scale 0.
		// QuitToMainMenu is expected to reset every one of them and load scene 0.
		Globals.paused = Globals.gameOver = true; Stickman.botCount = 2; Stickman.collection = new Stickman[2]; Time.timeScale = 0;
		Ui().QuitToMainMenu(); Steps(1);
		Assert.Null(GameObject.Find("GameController"));
		Assert.Equal((0, false, false, 0, 0, 1f), (Host.LastLoadedScene, Globals.paused, Globals.gameOver, Stickman.botCount, Stickman.collection.Length, Time.timeScale));
		Launch(UiMenu);
		// RestartStory loads the scene number held in LoadParameters.level and clears the pause.
		Param().level = 4; Globals.paused = true;
		Ui().RestartStory(); Steps(1);
		Assert.Equal((4, false), (Host.LastLoadedScene, Globals.paused));
	}

	[Fact]
	public void RatePromptCountsLaunchesUntilNeverRate() {
		for (int i = 0; i < 3; i++) {
			Launch(UiMenu);
			// The counter reaches 1, 2 and then 3. The third launch shows the rate prompt in place
			// of the main screen.
			Assert.Equal(i < 2, Ui().scrMain.activeSelf);
			Host.BuildScene = n => UiMenu();
			SceneManager.LoadScene(0); Steps(2); // the menu again in the same run: not counted
			Assert.Equal(i + 1, Sys.LoadInt("rateCounter"));
		}
		MenuFuncs m = Ui();
		Assert.True(m.scrRateApp.activeSelf);
		Input.PressKey(KeyCode.Escape); Steps(1);
		// While the rate prompt is open, Escape does not open the exit screen.
		Assert.False(m.scrExit.activeSelf);
		m.NeverRate();
		// After NeverRate, later launches keep the main screen. ResetRateCounter then makes the
		// next launch count from 1.
		Launch(UiMenu); Launch(UiMenu);
		Assert.True(Ui().scrMain.activeSelf);
		Ui().ResetRateCounter();
		Launch(UiMenu);
		Assert.Equal(1, Sys.LoadInt("rateCounter"));
	}
}
