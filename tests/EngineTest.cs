using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts on a fresh engine, with its own saved preferences and the game's statics cleared.</summary>
public abstract class EngineTest {
	protected const float Frame = 1 / 60f;

	protected EngineTest() {
		Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", Path.Combine(Path.GetTempPath(), "game-tests-prefs.txt"));
		Host.Reset();
		PlayerPrefs.DeleteAll();
		Globals.ClearGame();
		RateInit.exist = false;
	}

	protected static void Steps(int frames, float seconds = Frame) {
		for (int i = 0; i < frames; i++) Host.Step(seconds);
	}

	/// <summary>A click at a screen point: press in one frame, release in the next, and one more frame to act.</summary>
	protected static void Click(float x, float y) {
		Input.mousePosition = new Vector3(x, y, 0);
		Input.SetMouseButton(0, true);
		Host.Step(Frame);
		Input.SetMouseButton(0, false);
		Steps(2);
	}
}
