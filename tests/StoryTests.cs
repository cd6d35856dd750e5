/*
 * Covers story-mode and boss components, each in a small scene built inside Host.Load. The
 * components are the UFO teleport, the boss cockpit and the pilot bot it spawns, side-dependent
 * drag, the space backdrop, the exit trigger, robot sounds, the store button and the end-of-story
 * camera. Helpers find objects by hierarchy path and attach playable sounds. BossScene builds the
 * setup shared by the two cockpit tests and keeps story and cabin in fields for Hit and Cracked.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

// The story mode and the boss.
public class StoryTests : EngineTest {
	static T Add<T>(string name, float x = 0, float y = 0, Transform parent = null) where T : Component {
		// Position is set before parent, and Unity's parent setter keeps the world position, so x
		// and y are world coordinates.
		GameObject go = new GameObject(name) { transform = { position = new Vector3(x, y, 0), parent = parent } };
		return go.AddComponent<T>();
	}
	static AudioSource Sound(Component c) { AudioSource s = c.gameObject.AddComponent<AudioSource>(); s.clip = new AudioClip(99); return s; }
	static GameObject Go(string path) => GameObject.Find(path);
	static Vector2 At(string path) => Go(path).transform.position;
	static Rigidbody2D Body(string path) => Go(path).GetComponent<Rigidbody2D>();
	static Collider2D Box(string path) => Go(path).GetComponent<Collider2D>();
	static void Move(string path, float x, float y) => Go(path).transform.position = new Vector3(x, y, 0);
	/// <summary>
	/// The first letter picks the tag: "Player1" becomes a Player, while "Boss1" and "Bot1" become
	/// Bots.
	/// </summary>
	static GameObject Fighter(string name, float x, float y) => Scenes.Fighter(Scenes.FighterPrefab(), name, name[0] == 'P' ? "Player" : "Bot", new Vector2(x, y));
	/// <summary>
	/// Vectors match when within 0.001 of each other, which absorbs float error from physics steps.
	/// </summary>
	static void Near(float x, float y, Vector2 v) => Assert.True((v - new Vector2(x, y)).magnitude < 1e-3f);

	StoryController story; BossCabin cabin;

	[Fact]
	public void UfoLiftsPlayer1AndTeleportsItOnceWithItsShape() {
		UFOTeleport ufo = null;
		Host.Load(() => {
			Fighter("Player1", 0, 0);
			Add<Camera>("Main Camera").gameObject.AddComponent<UpdateCamera>();
			story = Add<StoryController>("Story");
			// Five ambient sources, with index 3 playing. The teleport is expected to switch
			// playback to index 4.
			story.ambientSound = Array.ConvertAll(new int[5], i => Sound(story));
			story.ambientSound[3].Play();
			ufo = Add<UFOTeleport>("UFO", 0.5f, 5.5f);
			ufo.gameObject.AddComponent<SpriteRenderer>(); Sound(ufo);
			ufo.gameObject.AddComponent<Collider2D>().isTrigger = true;
			ufo.screenFader = Add<SpriteRenderer>("Fader");
			ufo.levelFrame = new GameObject("Frame").transform; ufo.levelColliders = new GameObject("Colliders").transform;
			ufo.storyController = story;
		});
		// Set to 1 so the test can see the teleport clear it to 0.
		GravityStoryLevel_1.g = 1;
		Steps(1);
		// (sin(6t) + 1.5) / 3.3333 pulses between 0.15 and 0.75.
		float pulse = (Mathf.Sin(Time.time * 6) + 1.5f) / 3.3333f;
		Assert.Equal(pulse, ufo.GetComponent<SpriteRenderer>().color.a, 4);
		Assert.Equal(pulse * 0.49222f, ufo.GetComponent<AudioSource>().volume, 4);   // 4.03 from the head
		// A contact from anything but Player1 leaves the UFO inactive.
		Host.Contact(Add<Collider2D>("Rock"), ufo.GetComponent<Collider2D>());
		Assert.False(ufo.isActive);
		// Player1's body starts the teleport, and the level colliders switch off at once.
		Host.Contact(Box("Player1/Body"), ufo.GetComponent<Collider2D>());
		Assert.False(ufo.levelColliders.gameObject.activeSelf);
		Steps(1);
		// One frame later the head has velocity (5, 8), lifting it toward the UFO.
		Near(5, 8, Body("Player1/Head").velocity);
		// Up to 300 frames are allowed for story.progress to leave 0.
		for (int i = 0; i < 300 && story.progress == 0; i++) Steps(1);

		Near(173, 48.5f, At("Player1/Head"));
		// The arms are still 1.2 apart after the move, so the fighter keeps its shape.
		Near(-1.2f, 0, At("Player1/LArm") - At("Player1/RArm"));
		Near(178.5f, 50, ufo.levelFrame.position); Near(178.5f, 50, ufo.levelColliders.position);
		Assert.True(ufo.levelColliders.gameObject.activeSelf && story.ambientSound[4].isPlaying && !story.ambientSound[3].isPlaying);
		UpdateCamera cam = Camera.main.GetComponent<UpdateCamera>();
		Assert.Equal(new Vector2(20, 0), cam.prevPoint); Assert.Equal(new Vector2(40, 0), cam.nextPoint);
		// Right after the jump, the camera is not ready, the gravity flag is back to 0 and the
		// fader is nearly opaque.
		Assert.False(cam.gameReady || cam.camReady || GravityStoryLevel_1.g != 0 || ufo.screenFader.color.a < 0.9f);
		Steps(70);   // it fades back in, and does not teleport again
		Assert.Equal(0, ufo.screenFader.color.a);
		// Progress stays at 2, so no second teleport happened.
		Assert.Equal(2, story.progress);
		Near(173, 48.5f, At("Player1/Head"));
	}

	void BossScene() => Host.Load(() => {
		Data data = Add<Data>("GameController");
		(data.stickman = Scenes.FighterPrefab()).GetComponent<Stickman>().life = 0;
		Sys.ChangeLayer(data.stickman.transform, 0);
		data.healthRegenerator = Host.Prefab(() => new GameObject("Regen").AddComponent<HealthRegenerator>().gameObject);
		new GameObject("HealthRegenPoint");
		story = Add<StoryController>("Story");
		story.bossCollider2 = new GameObject("Collider2"); story.frame_Rt_Bottom = new GameObject("FrameRB");
		Fighter("Player1", -10, 0);
		GameObject boss = Fighter("Boss1", 0, 0);
		boss.AddComponent<AI>().paused = true;
		BossRoboSounds robo = boss.AddComponent<BossRoboSounds>();
		robo.hands = new Rigidbody2D[0];
		(robo.legs = new[] { Body("Boss1/LLeg") })[0].angularVelocity = 100;
		robo.handsSound = Sound(robo); robo.legsSound = Sound(robo);
		// The cabin is a child of the boss body, one unit up, so it moves with the hull whose
		// velocity Hit sets.
		cabin = Add<BossCabin>("Cabin", 0, 1, Go("Boss1/Body").transform);
		cabin.selfAudio = Sound(cabin);
		cabin.gameObject.AddComponent<SpriteRenderer>(); cabin.gameObject.AddComponent<Collider2D>();
		cabin.impactSnd = new AudioClip(1); cabin.crackSnd = new AudioClip(1); cabin.breakSnd = new AudioClip(1);
		cabin.windowCracked = Array.ConvertAll(new int[4], i => new Sprite(Vector2.zero));
		cabin.pilot = new GameObject("Pilot");
		cabin.bossRoboSounds = robo;
		cabin.bossHammers = new[] { Add<UpdatePunch>("Hammer") };
	});

	/// <summary>
	/// Hit sets the hull speed before the contact. For hitters other than Player1, that speed is
	/// the impact strength the cockpit sees.
	/// </summary>
	void Hit(Collider2D by, float hullSpeed) {
		Body("Boss1/Body").velocity = new Vector2(hullSpeed, 0);
		Host.Contact(by, cabin.GetComponent<Collider2D>());
	}
	/// <summary>
	/// The pilot bot is on layer 8 and the broken cabin on layer 13. This tells whether they
	/// currently pass through each other.
	/// </summary>
	static bool Ignored => Physics2D.GetIgnoreLayerCollision(8, 13);
	void Cracked(int state) => Assert.Same(cabin.windowCracked[state], cabin.GetComponent<SpriteRenderer>().sprite);

	[Fact]
	public void FourthCrackBreaksTheCockpitAndSpawnsThePilotBot() {
		BossScene();
		// Hits 0.35 s apart are more than 0.3 s apart, so each of the three hits at speed 8 adds a
		// crack, reaching sprite 2.
		Steps(1, 0.35f);
		for (int i = 0; i < 3; i++) { Hit(Box("Player1/RArm"), 8); Steps(1, 0.35f); }
		Cracked(2);
		Hit(Box("Player1/RArm"), 8);
		Vector2 spot = cabin.transform.position;
		Steps(1);

		Cracked(3);
		Assert.Same(cabin.breakSnd, cabin.selfAudio.clip);
		GameObject wreck = Go("Boss1");
		// Breaking strips the boss of pilot, collider, hammers, AI, Stickman and sound, and moves
		// the cabin to layer 13.
		Assert.True(!cabin.pilot && !cabin.GetComponent<Collider2D>() && !cabin.bossHammers[0] && !wreck.GetComponent<AI>()
			&& !wreck.GetComponent<Stickman>() && !wreck.GetComponent<BossRoboSounds>() && !wreck.GetComponent<AudioSource>().isPlaying
			&& Go("Boss1/Body/Cabin").layer == 13);
		// Boss1 is no longer a Stickman, so only Player1 and the new Bot1 remain.
		Assert.Equal(new[] { "Player1", "Bot1" }, Array.ConvertAll(Stickman.collection, s => s.name));
		Stickman bot = Stickman.collection[1];
		Near(spot.x, spot.y, bot.transform.position);
		Assert.True(bot.GetComponent<AI>() && bot.GetComponent<BossBotMaxDrag>() && bot.life == 1 && Go("Bot1/Head").layer == 8);
		HealthRegenerator regen = Go("Bot1/Center/HealthRegenerator").GetComponent<HealthRegenerator>();
		Assert.True(regen.stickman == bot && regen.regenPoint == Go("HealthRegenPoint").transform);
		Assert.Equal((Color)new Color32(153, 123, 45, 255), Go("Bot1/LLeg").GetComponent<SpriteRenderer>().color);
		Assert.True(story.bossBot == bot && story.bossHealthRegen == regen && !story.bossCollider2.activeSelf);
		Assert.Equal(247.5f, story.frame_Rt_Bottom.transform.position.x);

		// The ignore holds while the bot or Player1 is at the cabin spot, and it ends once both
		// are away.
		Assert.True(Ignored);
		Move("Bot1", 20, 0); Move("Player1", spot.x, spot.y);
		Steps(1);
		Assert.True(Ignored);   // the bot is away, Player1 is not
		Move("Player1", -20, 0);
		Steps(1);
		Assert.False(Ignored);
	}

	[Fact]
	public void CockpitSoundsEveryQuarterSecondCracksAtLeast03Apart() {
		BossScene();
		Steps(1);
		Body("Player1/RArm").velocity = new Vector2(3, 4);
		Hit(Box("Player1/RArm"), 0);
		// Player1's arm at (3, 4) hits at speed 5, giving volume 0.35 and pitch 0.9.
		Assert.Equal(0.35f, cabin.selfAudio.volume, 4); Assert.Equal(0.9f, cabin.selfAudio.pitch, 4);
		Steps(1, 0.2f);
		Hit(Add<Collider2D>("Rock"), 2);   // not Player1: the cockpit's own speed counts
		Assert.Equal(0.35f, cabin.selfAudio.volume, 4);
		Steps(1, 0.1f);
		// 0.3 s after the first sound, a speed-2 hit plays at volume 0.2. The same hit 0.2 s after
		// it played nothing new.
		Hit(Box("Rock"), 2);
		Assert.Equal(0.2f, cabin.selfAudio.volume, 4);
		Steps(1, 0.3f);
		Hit(Box("Rock"), 8);
		Cracked(0);
		Assert.Same(cabin.crackSnd, cabin.selfAudio.clip);
		// 0.26 s after a crack, a speed-8 hit adds no crack. 0.4 s later a speed-7 hit is too weak
		// to crack, so sprite 0 stays and impactSnd plays.
		Steps(1, 0.26f);
		Hit(Box("Rock"), 8);
		Steps(1, 0.4f);
		Hit(Box("Rock"), 7);
		Cracked(0);
		Assert.Same(cabin.impactSnd, cabin.selfAudio.clip);
	}

	[Fact]
	public void BossDragBySideButNeverOnTheRoot() {
		Host.Load(() => {
			GameObject bot = Fighter("Bot1", 0, 0);
			bot.AddComponent<Rigidbody2D>().drag = 7;
			Add<Rigidbody2D>("Hammer", 0, 0, Go("Bot1/RArm").transform);
			bot.AddComponent<BossBotMaxDrag>();
		});
		foreach (float x in new[] { 250, 240 }) {
			Move("Bot1", x, 0);
			Steps(1);
			// At x 250 the parts and the hammer get drag 2, at 240 they get 0; 242.26 lies
			// between. The root body keeps its own 7.
			Assert.Equal(x > 242.26f ? 2 : 0, Body("Bot1/Head").drag);
			Assert.Equal(x > 242.26f ? 2 : 0, Body("Bot1/RArm/Hammer").drag);
			Assert.Equal(7, Body("Bot1").drag);
		}
		// With dragFlag set, even x 250 leaves the drag at 0.
		Go("Bot1").GetComponent<BossBotMaxDrag>().dragFlag = true;
		Move("Bot1", 250, 0);
		Steps(1);
		Assert.Equal(0, Body("Bot1/Head").drag);
	}

	[Fact]
	public void SpaceBackdropFollowsTheCameraAndFadesTheHalo() {
		Camera cam = null; BossEnvironment space = null; UpdateHalo halo = null;
		Host.Load(() => {
			cam = Add<Camera>("Main Camera", 200, 50);
			cam.orthographicSize = 11;
			space = Add<BossEnvironment>("Space", 100, 0);
			halo = Add<UpdateHalo>("Halo", 100, 0, space.transform);
			halo.gameObject.AddComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0.5f);
			space.halo = halo.gameObject;
			space.earth = new GameObject("Earth");
		});
		Steps(1);
		// After one step the backdrop is still where it was placed. Inside the loop, two steps let
		// it reach the camera.
		Near(100, 0, space.transform.position);
		// At camera x 245 the halo's alphaScale is 0; at y 57.3 and 46.5 the earth's y changes
		// sign.
		float[,] c = { { 227, 50, 0.65f, -0.25625f, 0.00939f }, { 245, 50, 0, -0.36875f, 0.00939f },
			{ 242, 50, 0.73827f, -0.35f, 0.00939f }, { 231, 57.3f, 0.65f, -0.28125f, -0.0313f }, { 248, 50, 0.78f, -0.3875f, 0.00939f }, { 255, 46.5f, 1.3f, -0.7f, 0.0313f } };
		for (int i = 0; i < 6; i++) {   // camera x, y; the halo's alphaScale; the earth's x, y
			cam.transform.position = new Vector3(c[i, 0], c[i, 1], -10);
			Steps(2);
			Near(c[i, 0], c[i, 1], space.transform.position);
			Assert.Equal(2, space.transform.localScale.x, 4);
			Assert.Equal(c[i, 2], halo.alphaScale, 4);
			Near(c[i, 3], c[i, 4], space.earth.transform.localPosition);
			// The alpha is expected between 0.47 and 0.53 times alphaScale, i.e. around the set
			// 0.5 scaled, with a small spread.
			Assert.InRange(halo.GetComponent<SpriteRenderer>().color.a, 0.47f * c[i, 2], 0.53f * c[i, 2] + 1e-6f);
		}
	}

	[Fact]
	public void BossExitPushesBoss1PartsLeft() {
		Collider2D exit = null;
		Host.Load(() => {
			(exit = Add<Collider2D>("Exit")).isTrigger = true;
			exit.gameObject.AddComponent<BossExitCleaner>();
			Add<Rigidbody2D>("Arm", 0, 0, new GameObject("Boss1").transform).gameObject.AddComponent<Collider2D>();
			Add<Collider2D>("Claw", 0, 0, Go("Boss1/Arm").transform);
			Add<Rigidbody2D>("Rock").gameObject.AddComponent<Collider2D>();
		});
		Steps(1, 0.02f);
		Host.Contact(exit, Box("Boss1/Arm"), true);
		Host.Contact(exit, Box("Rock"), true);
		Steps(1, 0.02f);
		// Only Boss1's arm is pushed, to -0.2 after one 0.02 s frame. The unrelated rock stays
		// still.
		Assert.Equal(-0.2f, Body("Boss1/Arm").velocity.x, 4);
		Assert.Equal(0, Body("Rock").velocity.x);
		Host.Contact(exit, Box("Boss1/Arm/Claw"), true);
		Steps(1, 0.02f);
		// After another frame with the claw also inside, the arm's velocity is -0.4.
		Assert.Equal(-0.4f, Body("Boss1/Arm").velocity.x, 4);
	}

	[Fact]
	public void RobotSoundsFollowHandSpeedAndLegSpin() {
		BossRoboSounds robo = null;
		Host.Load(() => {
			robo = Add<BossRoboSounds>("Robo");
			robo.hands = new[] { Add<Rigidbody2D>("LHand"), Add<Rigidbody2D>("RHand") };
			robo.legs = new[] { Add<Rigidbody2D>("Leg") };
			robo.handsSound = Sound(robo); robo.legsSound = Sound(robo);
		});
		// hand speeds, hands playing, pitch; leg spin, legs playing
		float[,] c = { { 3, 7.5f, 1, 0.85f, 20, 0 }, { 12, 0, 1, 1, 31, 1 }, { 4, 0, 0, 0.7f, 16, 1 }, { 4, 0, 0, 0.7f, 14, 0 } };
		for (int i = 0; i < 4; i++) {
			robo.hands[0].velocity = new Vector2(c[i, 0], 0);
			robo.hands[1].velocity = new Vector2(0, c[i, 1]);
			robo.legs[0].angularVelocity = c[i, 4];
			Steps(1);
			Assert.Equal(c[i, 2] == 1, robo.handsSound.isPlaying);
			Assert.Equal(c[i, 3], robo.handsSound.pitch, 4);
			Assert.Equal(c[i, 5] == 1, robo.legsSound.isPlaying);
		}
	}

	[Fact]
	public void StoreButtonOpensTheStoreOnlyOnReleaseOverIt() {
		GameObject normal = null, hover = null;
		Host.Load(() => {
			Add<Camera>("Main Camera");
			UpdateStoryButton button = Add<UpdateStoryButton>("Store");
			button.gameObject.AddComponent<Collider2D>();
			normal = button.btnNormal = new GameObject("Normal");
			(hover = button.btnHover = new GameObject("Hover")).SetActive(false);
		});
		// Console output is restored in finally, so a failing assert does not leave it redirected.
		TextWriter console = Console.Out; StringWriter said = new StringWriter(); Console.SetOut(said);
		try {
			Input.mousePosition = new Vector3(360, 640, 0);
			Input.SetMouseButton(0, true);
			Steps(2);
			// Pressing over the button at screen centre swaps in the hover image. Releasing over
			// it opens the market link.
			Assert.True(hover.activeSelf && !normal.activeSelf);
			Input.SetMouseButton(0, false);
			Steps(1);
			Assert.Contains("[phone] opens market://", said.ToString());
			said.GetStringBuilder().Clear();

			Input.SetMouseButton(0, true);
			Steps(1);
			Input.mousePosition = Vector3.zero;   // dragged off, then released
			Steps(1);
			// Dragging off restores the normal image, and releasing away opens nothing.
			Assert.True(normal.activeSelf && !hover.activeSelf);
			Input.SetMouseButton(0, false);
			Steps(1);
			// While Globals.paused, a click neither swaps images nor opens anything.
			Globals.paused = true;
			Click(360, 640);
			Assert.True(normal.activeSelf);
			Assert.Equal("", said.ToString());
		} finally { Console.SetOut(console); }
	}

	[Fact]
	public void StoryEndCameraRampsInRealTimePastX2473() {
		Camera cam = null;
		Host.Load(() => {
			cam = Add<Camera>("Main Camera", 240, 50);
			cam.gameObject.AddComponent<UpdateCameraStoryEnd>().targetsArr = new UnityScript.Lang.Array(Fighter("Player1", 244, 50).GetComponent<Stickman>());
		});
		Steps(1);
		Near(240 + 4 / 6f, 50, cam.transform.position);   // speed 10
		Steps(119);
		Near(244, 50 + 1 / 3f, cam.transform.position);   // speed 100
		Move("Player1", 250, 50);
		cam.orthographicSize = 5;
		Steps(1);
		// Past x 247.3 the speed drops back to 10, so the camera moves only 1 unit toward 250.
		Near(245, 50 + 1 / 3f, cam.transform.position);   // past x 247.3: back to speed 10
		Time.timeScale = 0;
		// At time scale 0 the camera and zoom stay put for 120 steps, but the ramp back to speed
		// 100 runs on real time.
		Steps(120);
		Near(245, 50 + 1 / 3f, cam.transform.position);
		Assert.Equal(2.5f, cam.orthographicSize);
		Time.timeScale = 1;
		Steps(1);
		// The first frame after time returns covers the full 5 units to x 250 at speed 100.
		Near(250, 50 + 1 / 3f, cam.transform.position);   // speed 100 after 1 s of real time
	}
}
