/*
 * Builds the full menu scene and clicks Duel, one player, Matrix, two enemies and Easy. It then
 * checks the loaded arena, the chosen parameters and that two fighters exist.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class StartTest : EngineTest {
	[Fact]
	public void MenuClicksLoadTheArenaWithTheChosenParameters() {
		Host.BuildScene = Scenes.Build;
		SceneManager.LoadScene(0);
		Steps(2);
		Click(360, 336);      // Duel
		Click(360, 438.4f);   // 1 Player
		Click(360, 336);      // Matrix
		Click(232, 464);      // 2 enemies
		// Fetched before the last click, so the same LoadParameters is still read after the arena
		// loads.
		LoadParameters parameters = GameObject.Find("Helper").GetComponent<LoadParameters>();
		Click(360, 540.8f);   // Easy

		Assert.Equal(1, Host.LastLoadedScene);
		Assert.Equal(1, Globals.gameMode);
		Assert.Equal(1, Globals.levelNum);
		Assert.Equal(2, parameters.botsNum);
		Assert.Equal(1, parameters.difficulty);
		Assert.NotNull(GameObject.Find("Player1/Head"));
		Assert.Equal(2, Stickman.collection.Length);
	}
}
