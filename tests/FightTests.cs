/*
 * Tests fighters, the bot's AI, waypoints, touch controls, cameras, a dragged button, a gliding
 * block, game over and the frame counter, each in a small scene loaded for it. Forces are measured
 * by ForceAt, which places a head, runs one 0.02 s physics step and divides the velocity change by
 * 0.02, mass being 1 and drag 0; a force of full strength reads as 30. Push sets one frame's
 * touches, steps once so the controls apply their force, then measures it in a second step.
 * Dispose puts back the globals and the console that some tests change.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class FightTests : EngineTest, IDisposable {
	/// <summary>
	/// Caught once when the class loads, so Dispose can restore the console after a test redirects
	/// it.
	/// </summary>
	static readonly TextWriter stdout = Console.Out;
	/// <summary>
	/// A new fighter prefab for every test instance, which the F helper copies.
	/// </summary>
	readonly GameObject prefab = Scenes.FighterPrefab();

	public void Dispose() {
		// Game over and camera tests change these globals; restoring them keeps the next test from
		// starting in another mode or with collisions off.
		Globals.levelNum = Globals.gameMode = 0;
		Globals.gameMenuEnabled = Globals.collisionsEnabled = true;
		Console.SetOut(stdout);
	}

	// A fighter (in Host.Load), head at (x, y + 1.5); "Bot..." names are bots.
	Stickman F(string name, float x, float y = 0) =>
		Scenes.Fighter(prefab, name, name.StartsWith("Bot") ? "Bot" : "Player", new Vector2(x, y)).GetComponent<Stickman>();

	/// <summary>
	/// Equality within 1e-3, with both vectors in the failure message.
	/// </summary>
	static void Near(Vector2 expected, Vector2 actual) => Assert.True(Vector2.Distance(expected, actual) < 1e-3f, $"{expected} != {actual}");

	/// <summary>
	/// A touch defaults to the Moved phase on finger 0.
	/// </summary>
	static Touch T(float x, float y, TouchPhase phase = TouchPhase.Moved, int id = 0) => new Touch { fingerId = id, position = new Vector2(x, y), phase = phase };

	static Camera Cam() {
		GameObject go = new GameObject("Main Camera");
		go.transform.position = new Vector3(0, 0, -10);
		return go.AddComponent<Camera>();
	}

	// Places the body, steps one fixed step and gives the force it got (mass 1, drag 0).
	static Vector2 ForceAt(Rigidbody2D body, Vector2 place, Vector2 velocity = default) {
		// Resets speed and drag so the velocity change is the force alone: a change from 0 to 0.6
		// in 0.02 s reads as 30.
		body.position = place; body.velocity = velocity; body.drag = 0;
		Host.Step(0.02f);
		return (body.velocity - velocity) / 0.02f;
	}

	// The touches of one frame; OnGUI's force on the head shows in the next fixed step.
	static Vector2 Push(Stickman fighter, params Touch[] touches) {
		// The first step lets the controls read the touches and push the head; the force only
		// shows in the next fixed step that ForceAt measures.
		Input.touches = touches;
		Host.Step(0.02f);
		Rigidbody2D head = fighter.head.GetComponent<Rigidbody2D>();
		return ForceAt(head, head.position);
	}

	// Player1 (head at (-4, 1.5)) and Bot1 with AI (head at (4, 1.5)); gives the bot's head.
	Rigidbody2D Duel(Action more = null) {
		// Only Bot1 gets the AI; any extra objects from more are made in the same load.
		Host.Load(() => { F("Player1", -4); F("Bot1", 4).gameObject.AddComponent<AI>(); more?.Invoke(); });
		return GameObject.Find("Bot1/Head").GetComponent<Rigidbody2D>();
	}

	static Collider2D Wall(float x, float y, float w, float h) {
		GameObject wall = new GameObject("Wall");
		wall.transform.position = new Vector3(x, y);
		Collider2D box = wall.AddComponent<Collider2D>();
		box.size = new Vector2(w, h);
		return box;
	}

	static Waypoint Point(float x, float y) {
		GameObject go = new GameObject("Waypoint");
		go.transform.position = new Vector3(x, y);
		return go.AddComponent<Waypoint>();
	}

	// The arena's controller (FirstStart saves the keys, Settings reads them, ControlsUI), Player1 (and Player2).
	Stickman[] Arena(int ctrlType, bool two = false) {
		Stickman[] p = new Stickman[2];
		Host.Load(() => {
			GameObject c = new GameObject("GameController");
			c.AddComponent<FirstStart>(); c.AddComponent<Settings>(); Scenes.Blank(c.AddComponent<Data>()); c.AddComponent<ControlsUI>();
			p[0] = F("Player1", -4);
			if (two) p[1] = F("Player2", 4);
		});
		Sys.SaveInt("ctrlTypeP1", ctrlType); Sys.SaveInt("ctrlTypeP2", ctrlType);
		return p;
	}

	[Fact]
	public void FightersJoinTheCollectionAndPlayer1IsRegistered() {
		Stickman p1 = null, bot = null;
		Host.Load(() => { p1 = F("Player1", -4); bot = F("Bot1", 4); });
		Assert.Equal(new[] { p1, bot }, Stickman.collection);
		Assert.Same(p1.gameObject, Globals.player1);
		bot.DeleteFromCollection();
		Assert.Equal(new[] { p1 }, Stickman.collection);
	}

	[Fact]
	public void BotPushesItsHeadTowardThePlayer() {
		// The bot's head at (4, 1.5) pushes toward the player's at (−4, 1.5) with full strength,
		// 30.
		Near(new Vector2(-30, 0), ForceAt(Duel(), new Vector2(4, 1.5f)));
	}

	[Fact]
	public void CloseBotBacksOffUntilFarOrSlowAndPunchesSidewaysThenBack() {
		Rigidbody2D head = Duel();
		Vector2 p = new Vector2(-4, 1.5f), at1 = p + Vector2.right, at2 = p + 2 * Vector2.right, fast = 2 * Vector2.right, away = new Vector2(30, 0);
		ForceAt(head, new Vector2(4, 1.5f)); // approach: trajectory (-0.5, 0)
		Near(away, ForceAt(head, at1)); // close: backs off
		Near(away, ForceAt(head, at2, fast)); // 2 away but fast: still backing off
		Near(away, ForceAt(head, at2)); // slow: ready
		Near(-away, ForceAt(head, at2)); // approaches again: trajectory (-0.75, 0)
		Vector2 punch = ForceAt(head, at1); // Random.Range(1, -1): 0° or 90° from the trajectory
		// 22.5 is 0.75 × 30 along the trajectory (−0.75, 0) turned by 0° or 90°, so x is either
		// −22.5 or 0.
		Assert.True(Mathf.Abs(punch.magnitude - 22.5f) < 1e-3f && punch.x <= 1e-3f, punch.ToString());
		for (int i = 0; i < 29; i++) punch = ForceAt(head, at1);
		Near(away * 0.75f, punch); // after 0.5 s it pulls back
		// 600 steps of 0.02 s, 12 s of approaching at speed.
		for (int i = 0; i < 600; i++) punch = ForceAt(head, at2, fast); // approaches until the next back-off is due
		Near(away, punch);
		Near(away, ForceAt(head, p + 5 * Vector2.right, fast)); // more than 4.5 away: ready
		Near(-away, ForceAt(head, at2, fast));
	}

	[Fact]
	public void BlockedBotGivesNoForceWithoutWaypointsAndSteersToTheLinkNearestThePlayer() {
		// The wall at x 0 is 1 wide and 4 tall, covering y −0.5 to 3.5 and blocking the line
		// between the heads at y 1.5.
		Rigidbody2D head = Duel(() => Wall(0, 1.5f, 1, 4));
		Near(Vector2.zero, ForceAt(head, new Vector2(4, 1.5f)));
		Point(3, 5); Point(-3, 5); Point(3, -5); Point(-3, 0); // the last is nearest the player but hidden from the first
		// The force is 24 (0.8 × 30) along (−7, 3.5), from the bot's head at (4, 1.5) toward the
		// waypoint at (−3, 5).
		Near(new Vector2(-7, 3.5f).normalized * 24, ForceAt(head, new Vector2(4, 1.5f)));
	}

	[Fact]
	public void WaypointsAreNumberedAndLinkOnlyInClearSight() {
		Waypoint a = null, b = null, c = null;
		Host.Load(() => { Wall(0, 0, 1, 1); a = Point(-3, 0); b = Point(3, 0); c = Point(-3, 5); });
		Steps(1);
		// Numbers follow the order the waypoints were made.
		Assert.Equal(new[] { 0, 1, 2 }, new[] { a.num, b.num, c.num });
		// The unit wall at the origin hides a and b from each other, while the line from either of
		// them to c passes above it.
		Assert.Equal(new[] { c }, a.nextPoint);
		Assert.Equal(new[] { c }, b.nextPoint);
		Assert.Equal(new[] { a, b }, c.nextPoint);
	}

	[Fact]
	public void JoystickPushesPlayer1ByTheTouchsMoveCappedAtItsRadius() {
		Stickman p1 = Arena(0)[0];
		Near(Vector2.zero, Push(p1, T(200, 300, TouchPhase.Began)));
		// A move of 100 px from the touch start gives 30 × 100 / 153.6 ≈ 19.5; 400 px is capped at
		// 30, so the radius is 153.6 px.
		Near(new Vector2(30 * 100 / 153.6f, 0), Push(p1, T(300, 300)));
		Near(new Vector2(30, 0), Push(p1, T(600, 300)));
		// Lifting the finger gives no force.
		Near(Vector2.zero, Push(p1, T(600, 300, TouchPhase.Ended)));
	}

	[Fact]
	public void Player2JoystickTakesTheUpperHalfFromItsOwnFirstPoint() {
		Stickman[] p = Arena(0, true);
		Near(Vector2.zero, Push(p[1], T(400, 1000, TouchPhase.Began)));
		// A touch at y 1000 moves Player2 alone; Player1's head stays still.
		Near(new Vector2(30 * 100 / 153.6f, 0), Push(p[1], T(500, 1000)));
		Assert.Equal(Vector2.zero, p[0].head.GetComponent<Rigidbody2D>().velocity);
	}

	[Fact]
	public void ButtonsPushAtFullStrengthAndPlayer2sAreTurned() {
		Stickman[] p = Arena(1, true);
		Near(new Vector2(30, 0), Push(p[0], T(488, 96))); // Right
		// Right and Up together make (30, 30) scaled back to 30, about 21.213 on each axis.
		Near(new Vector2(21.213f, 21.213f), Push(p[0], T(488, 96), T(360, 192, id: 1))); // Right and Up
		// The same Right button for Player2 pushes toward −x.
		Near(new Vector2(-30, 0), Push(p[1], T(232, 1184))); // player 2's Right
	}

	[Fact]
	public void MarkerPushesTowardLowerHalfTouches() {
		Stickman p1 = Arena(2)[0];
		// The touch at (360, 292) pushes straight up at full strength; the one at y 1000 adds
		// nothing.
		Near(new Vector2(0, 30), Push(p1, T(360, 292), T(700, 1000, id: 1))); // above the marker; the upper half is ignored
	}

	// Fighters whose heads are at (x1, y1) and (x2, y2), and the camera with UpdateCamera at (0, 0, -10), size 5.
	Camera DuelCamera(float x1, float y1, float x2, float y2) {
		Camera cam = null;
		// Each fighter is placed 1.5 below the wanted head height, so the heads end up at (x1, y1)
		// and (x2, y2).
		Host.Load(() => { cam = Cam(); cam.gameObject.AddComponent<UpdateCamera>(); F("Player1", x1, y1 - 1.5f); F("Bot1", x2, y2 - 1.5f); });
		return cam;
	}

	static void Heads(float x1, float y1, float x2, float y2) {
		Stickman.collection[0].head.transform.position = new Vector3(x1, y1);
		Stickman.collection[1].head.transform.position = new Vector3(x2, y2);
		Steps(60);
	}

	[Fact]
	public void DuelCameraEasesToFrameBothHeads() {
		Camera cam = DuelCamera(-3, 0, 3, 2);
		Steps(1);
		// One frame in, the size has grown from 5 by 2 × 10 / 60 ≈ 0.333.
		Assert.Equal(5 + 2 * 10 / 60f, cam.orthographicSize, 3);
		Steps(60);
		Assert.Equal(7, cam.orthographicSize, 3);
		// The centre settles at (0, 1), midway between the heads, keeping the camera's z.
		Near(new Vector2(0, 1), cam.transform.position);
		Assert.Equal(-10, cam.transform.position.z);
	}

	[Fact]
	public void DuelCameraSizeStaysWithin2AndMaxFovAndTheViewInsideTheLevel() {
		Camera cam = DuelCamera(9, 0, 9.5f, 0);
		Steps(60);
		Assert.Equal(2, cam.orthographicSize, 3);
		// Half the view's width is 2 × 720 / 1280 = 1.125, so x stops at 8.875 to keep the right
		// edge at 10.
		Assert.Equal(10 - 2 * 720 / 1280f, cam.transform.position.x, 3);
		Heads(-20, 0, 20, 0);
		// Heads 40 apart hit the cap of 10 × 1280 / 720 ≈ 17.78.
		Assert.Equal(10 * 1280 / 720f, cam.orthographicSize, 3);
		Globals.levelNum = 3;
		Heads(-3, 0, 3, 2);
		// With levelNum 3 the heads at (−3, 0) and (3, 2), √40 apart, give 7 + √40 / 2 ≈ 10.16.
		Assert.Equal(7 + (float)Math.Sqrt(40) / 2, cam.orthographicSize, 3);
	}

	[Fact]
	public void StoryCameraFollowsPlayer1AndZoomsByItsPlaceBetweenThePoints() {
		Globals.gameMode = 3;
		Camera cam = DuelCamera(5, 1.5f, -5, 1.5f);
		UpdateCamera follow = cam.GetComponent<UpdateCamera>();
		follow.prevPoint = Vector2.zero;
		follow.nextPoint = new Vector2(20, 0);
		Steps(120);
		Near(new Vector2(5, 1 / 3f), cam.transform.position); // Player1's center
		// Traced: the size lerps from the 10 × 1280 / 720 cap toward 2.5 by 15 / 20 = 0.75.
		Assert.Equal(Mathf.Lerp(10 * 1280 / 720f, 2.5f, 15 / 20f), cam.orthographicSize, 3);
	}

	[Fact]
	public void BackdropScaleIsTwiceTheCameraSize() {
		Cam().orthographicSize = 6;
		GameObject backdrop = new GameObject("Backdrop");
		backdrop.AddComponent<UpdateCameraSprite>();
		Steps(1);
		// A camera size of 6 gives a scale of 12 on x and y, with z kept at 1.
		Assert.Equal(new Vector3(12, 12, 1), backdrop.transform.localScale);
	}

	// The mouse at screen (x, 640) for one frame.
	static void Mouse(float x, bool down) {
		Input.mousePosition = new Vector3(x, 640);
		Input.SetMouseButton(0, down);
		Steps(1);
	}

	[Fact]
	public void DraggedButtonFollowsTheCursorAndJumpsToItOnContactUnlessThePlaceIsTaken() {
		Cam().transform.position = Vector3.zero; // size 5: 128 px a unit, the origin at (360, 640)
		GameObject button = new GameObject("Button") { layer = 5 };
		Rigidbody2D body = button.AddComponent<Rigidbody2D>();
		body.isKinematic = true;
		button.AddComponent<SpriteRenderer>().sprite = new Sprite(new Vector2(1, 1));
		Collider2D box = button.AddComponent<Collider2D>(), wall = Wall(3, 0, 1, 1);
		AudioSource sound = button.AddComponent<AudioSource>();
		sound.clip = new AudioClip(1);
		button.AddComponent<DragButton>();
		Mouse(430, true); // outside
		Assert.True(body.isKinematic);
		Mouse(430, false);
		// (392 − 360) / 128 = 0.25 units right of the button's centre, so the press grabs it and
		// it stops being kinematic.
		Mouse(392, true); // inside, 0.25 right of the centre
		Assert.False(body.isKinematic);
		Mouse(488, true);
		// The cursor at 488 px is 1 unit right, 0.75 past the grab point, and the speed is 22.5
		// (0.75 × 30).
		Assert.Equal(22.5f, body.velocity.x, 3);
		Host.Contact(box, wall, true);
		// On contact it jumps to the cursor less the grab offset, 1 − 0.25 = 0.75, and plays its
		// sound.
		Near(new Vector2(0.75f, 0), button.transform.position);
		Assert.True(sound.isPlaying);
		Mouse(776, true); // the wall's place
		Host.Contact(box, wall, true);
		// At 776 px the target is 3.25 − 0.25 = 3, the wall's centre, so this contact leaves it at
		// 0.75.
		Near(new Vector2(0.75f, 0), button.transform.position);
		Mouse(776, false);
		// Releasing the button makes it kinematic again.
		Assert.True(body.isKinematic);
	}

	[Fact]
	public void CameraGlidesToTheButtonInTwoSeconds() {
		Camera cam = Cam();
		cam.gameObject.AddComponent<CameraLerpToButton>().targetFov = 3;
		Steps(51, 0.02f);
		// After 51 × 0.02 = 1.02 s it is halfway in position and size, 4 being midway between 5
		// and 3.
		Near(new Vector2(34.15069f / 2, 0.5f), cam.transform.position);
		Assert.Equal(4, cam.orthographicSize, 3);
		Steps(75, 0.02f);
		// After 126 steps (2.52 s) it has arrived and holds the target exactly.
		Assert.Equal(new Vector3(34.15069f, 1, -10), cam.transform.position);
		Assert.Equal(3, cam.orthographicSize);
	}

	[Fact]
	public void BlockGlidesBackWhenSlowAndACollisionLetsItFlyUntilSlow() {
		GameObject block = new GameObject("Block");
		Rigidbody2D body = block.AddComponent<Rigidbody2D>();
		Collider2D box = block.AddComponent<Collider2D>(), wall = Wall(5, 5, 1, 1);
		block.AddComponent<BlockAI>();
		Steps(1, 0.1f);
		block.transform.position = new Vector3(1, 0);
		block.transform.eulerAngles = new Vector3(0, 0, 30);
		// Slow, fast, fast after a collision, slow again: only the collision keeps the return off.
		foreach (float speed in new[] { 0, 3, -3, 0.5f }) {
			body.velocity = new Vector2(Mathf.Abs(speed), 0);
			if (speed < 0) Host.Contact(box, wall);
			Steps(1, 0.1f);
			// At rest the velocity is the offset times deltaTime, e.g. (−0.1, 0) from (1, 0) at
			// 0.1 s; after the contact the 3 is left alone.
			Near(speed < 0 ? new Vector2(3, 0) : -(Vector2)block.transform.position * 0.1f, body.velocity); // the offset times deltaTime
		}
		Steps(400, 0.1f);
		Assert.True(((Vector2)block.transform.position).magnitude < 0.1f && block.transform.eulerAngles.z < 0.2f);
		block.transform.eulerAngles = new Vector3(0, 0, 350);
		Steps(1, 0.1f);
		Assert.True(block.transform.eulerAngles.z > 350);   // the short way back, up through 360
		Steps(400, 0.1f);
		body.velocity = new Vector2(3, 0);
		Steps(1, 0.1f);
		Assert.Equal(3, body.velocity.x);   // back at the start it stops, and a push is left alone
	}

	[Fact]
	public void GameOverRingsTheGongAndSlowsTimeToAStopThenShowsTheAd() {
		StringWriter console = new StringWriter();
		Console.SetOut(console);
		GameObject controller = new GameObject("GameController");
		AudioClip gong = new AudioClip(3);
		controller.AddComponent<Effects>().gong = new[] { gong };
		controller.AddComponent<GameOver>();
		// One 0.125 s step: the gong plays, menus and collisions are off and the time scale is
		// down to 0.4.
		Steps(1, 0.125f);
		AudioSource sound = GameObject.Find("Sound").GetComponent<AudioSource>();
		Assert.True(sound.isPlaying && sound.clip == gong);
		Assert.False(Globals.gameMenuEnabled || Globals.collisionsEnabled);
		Assert.Equal(0.4f, Time.timeScale, 4);
		Steps(8, 0.125f);
		// After nine steps the scale is 0.2; after 17 the game is not yet over, and after 22 it is
		// stopped and GameOver has removed itself.
		Assert.Equal(0.2f, Time.timeScale, 4);
		Steps(8, 0.125f);
		Assert.False(Globals.gameOver);
		Steps(5, 0.125f);
		Assert.True(Globals.gameOver && Time.timeScale == 0 && controller.GetComponent<GameOver>() == null);
		// Splitting into two parts means the interstitial line was printed exactly once.
		Assert.Equal(2, console.ToString().Split("[ads] interstitial").Length);
	}

	[Fact]
	public void FpsCountsTheFramesOfHalfASecondOfRealTime() {
		GameObject counter = new GameObject("Fps");
		GUIText text = counter.AddComponent<GUIText>();
		counter.AddComponent<Fps>();
		Time.timeScale = 0.5f;
		// Five 0.125 s steps at half time scale still show 0.00; the sixth gives 9.60.
		Steps(5, 0.125f);
		Assert.Equal("Fps: 0.00", text.text);
		Steps(1, 0.125f);
		Assert.Equal("Fps: 9.60", text.text);
	}
}
