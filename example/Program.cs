// The start: it does the engine's part. It builds the menu, clicks through it as a player would,
// lets MainMenu load the arena, then drags a finger on the joystick and prints the fight.
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program {
	const float Frame = 1 / 60f;

	public static void Main() {
		Host.Reset();
		Host.BuildScene = Scenes.Build;
		SceneManager.LoadScene(0);
		Host.Step(Frame);
		Host.Step(Frame);

		// Menu rows are 102.4 px high: row k's centre is 102.4k + 28.8 px above the bottom edge.
		Click("Duel", 360, 336);
		Click("1 Player", 360, 438.4f);
		Click("Matrix", 360, 336);
		Click("1 enemy", 168, 464);
		LoadParameters parameters = GameObject.Find("Helper").GetComponent<LoadParameters>();
		Click("Easy", 360, 540.8f);
		Console.WriteLine($"chosen: level {Globals.levelNum}, gameMode {Globals.gameMode}, difficulty {parameters.difficulty}, bots {parameters.botsNum}");

		Stickman player = GameObject.Find("Player1").GetComponent<Stickman>();
		Stickman bot = GameObject.Find("Bot1").GetComponent<Stickman>();
		Camera cam = Camera.main;
		Vector2 start = new Vector2(200, 300);
		for (int frame = 0; frame <= 300; frame++) {
			// The finger goes down, then swings right and left of where it began.
			Vector2 finger = start + new Vector2(120 * Mathf.Sin(frame / 40f), 0);
			TouchPhase phase = frame == 0 ? TouchPhase.Began : frame == 300 ? TouchPhase.Ended : TouchPhase.Moved;
			Input.touches = new[] { new Touch { fingerId = 0, position = finger, phase = phase } };
			Host.Step(Frame);
			if (frame % 60 == 0) {
				Vector2 p = player.head.transform.position, b = bot.head.transform.position;
				Vector2 v = bot.head.GetComponent<Rigidbody2D>().velocity;
				string doing = Vector2.Distance(p, b) < 1.5f ? "punching" : Vector2.Distance(p, b + v * 0.1f) < Vector2.Distance(p, b) ? "approaching" : "backing off";
				Console.WriteLine($"t {Time.time:F1}s  player head {p}  bot head {b}  bot {doing}  camera {(Vector2)cam.transform.position} size {cam.orthographicSize:F2}");
			}
		}
	}

	static void Click(string label, float x, float y) {
		Console.WriteLine("click " + label);
		Input.mousePosition = new Vector3(x, y, 0);
		Input.SetMouseButton(0, true);
		Host.Step(Frame);
		Input.SetMouseButton(0, false);
		Host.Step(Frame);
		Host.Step(Frame);
	}
}
