/*
 * Tests the game's effect scripts and a few small test scripts by building objects in a fresh
 * scene, stepping the engine frame by frame, and checking positions, scales, colours, volumes and
 * whether objects have been destroyed. The constructor and Hit both call Scene, which resets the
 * host and loads a GameController holding Effects with its clips, sprites and explosion prefab.
 * Spawned sounds are all named "Sound", so a test reads one with GameObject.Find and then renames
 * it so the next Find reaches another. Console output is caught by swapping Console.Out around a
 * call.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

public class EffectsTests : EngineTest {
	/// <summary>
	/// Short names for the component types that Obj attaches, so one call makes a body with a box
	/// collider or a sprite object.
	/// </summary>
	static readonly Type Body = typeof(Rigidbody2D), Box = typeof(Collider2D), Look = typeof(SpriteRenderer);
	/// <summary>
	/// Replaced on every Scene call, so a test always reads the clips of the current scene's
	/// controller.
	/// </summary>
	Effects fx;

	public EffectsTests() => Scene();

	// The arena's GameController as its scene holds it: Effects with clips, sprites and the explosion prefab.
	void Scene() {
		// Clears the previous scene first, so each Hit starts from an empty world rather than
		// adding to the last one.
		Host.Reset();
		Host.Load(() => {
			fx = new GameObject("GameController").AddComponent<Effects>();
			fx.explosionSnd = Clips(); fx.metalImpact = Clips(); fx.wormholeSnd = Clips();
			// One sprite instance serves as both the wood dust and the water bubble sprite.
			fx.woodDustSpr = fx.waterBubbleSpr = new Sprite(Vector3.one);
			fx.explosionAnim = Host.Prefab(() => Obj("Explosion", typeof(UpdateExplosionAnim)));
		});
	}

	static AudioClip[] Clips() => new[] { new AudioClip(1), new AudioClip(1), new AudioClip(1) };

	static GameObject Obj(string name, params Type[] types) {
		GameObject go = new GameObject(name);
		foreach (Type t in types) go.AddComponent(t);
		return go;
	}

	/// <summary>
	/// Swaps Console.Out for a StringWriter around act and returns everything written meanwhile.
	/// </summary>
	static string Output(Action act) {
		TextWriter old = Console.Out, output = new StringWriter();
		Console.SetOut(output); act(); Console.SetOut(old);
		return output.ToString();
	}

	static SpriteRenderer Sr(GameObject go) => go.GetComponent<SpriteRenderer>();
	static AudioSource Au(GameObject go) => go.GetComponent<AudioSource>();
	static Rigidbody2D Rb(GameObject go) => go.GetComponent<Rigidbody2D>();

	// A barrel moving at barrelSpeed is hit by a body at hitSpeed (a Hammer's is its parent's): exploded, impact volume.
	(bool, float) Hit(float barrelSpeed, float hitSpeed, string hitter = "Ball") {
		// A fresh scene for each hit, so sounds and fragments from an earlier hit can't be found
		// by the loop below.
		Scene();
		GameObject barrel = Obj("Barrel", Body, Box, typeof(BarrelExplosive));
		GameObject arm = Obj("Arm", Body, Box), ball = Obj(hitter, Body, Box);
		ball.transform.parent = arm.transform;
		Rb(barrel).velocity = new Vector2(barrelSpeed, 0);
		Rb(hitter == "Hammer" ? arm : ball).velocity = new Vector2(0, hitSpeed);
		Steps(2, 0.02f);
		Host.Contact(barrel.GetComponent<Collider2D>(), ball.GetComponent<Collider2D>());
		Steps(1);
		float volume = 0;
		// Each found "Sound" is renamed "Heard" so the next Find reaches another; only clips from
		// metalImpact count, so an explosion sound is skipped, and volume stays 0 when there is no
		// impact sound.
		for (GameObject s; (s = GameObject.Find("Sound")) != null; s.name = "Heard")
			if (Array.IndexOf(fx.metalImpact, Au(s).clip) >= 0) volume = Au(s).volume;
		// The comparison with null is true once the barrel has been destroyed, which is how an
		// explosion shows.
		return (barrel == null, volume);
	}

	[Fact]
	public void FastBarrelHitExplodesPushesAndLeavesAnimSoundsDust() {
		GameObject barrel = Obj("Barrel", Body, Box, typeof(BarrelExplosive));
		Rigidbody2D near = Rb(Obj("Near", Body, Box)), far = Rb(Obj("Far", Body, Box));
		far.position = new Vector2(1.8f, 0);
		Rb(barrel).velocity = new Vector2(-25, 0);
		Steps(2, 0.02f);    // the barrel is at x -1: Near is 1 away, Far 2.8 (its box reaches into the radius 2.5)
		Host.Contact(barrel.GetComponent<Collider2D>(), near.GetComponent<Collider2D>());
		Steps(1);
		Assert.True(barrel == null);
		// Near is 1 unit from the barrel with a radius of 2.5, so it gets 240 × (1 − 1 / 2.5) =
		// 144.
		Assert.Equal(240 * (1 - 1 / 2.5f), near.velocity.x, 2);
		// Far's centre is 2.8 away, past the radius, so it gets nothing although its box reaches
		// inside: the push goes by centre distance.
		Assert.Equal(Vector2.zero, far.velocity);
		Assert.NotNull(GameObject.Find("Explosion(Clone)"));
		GameObject blast = GameObject.Find("Sound");
		Assert.Same(fx.explosionSnd[0], Au(blast).clip);
		// Renaming the explosion sound lets the next Find reach the impact sound.
		blast.name = "Blast";
		Assert.Equal(1, Au(GameObject.Find("Sound")).volume);   // the impact, capped
		Assert.Equal(99 / 255f, Sr(GameObject.Find("Dust")).color.g, 4);
	}

	[Fact]
	public void BarrelExplodesOnlyPastScaledSpeed15AndSoundsOnlyPast005() {
		var (exploded, volume) = Hit(5, 0);
		Assert.False(exploded);
		// Traced: 5 × 0.02 × 3 × 0.83 = 0.249.
		Assert.Equal(5 * 0.02f * 3 * 0.83f, volume, 4);
		// Hit(1, 0) gives 1 × 0.02 × 3 × 0.83, which falls below 0.05 and plays no sound.
		Assert.Equal((false, 0f), Hit(1, 0));            // volume 0.0498
		Assert.False(Hit(9, 0).Item1);                    // 9 × 2 × 0.83 = 14.94
		// 9.1 × 2 × 0.83 = 15.106, just past 15.
		Assert.True(Hit(9.1f, 0).Item1);
		Assert.Equal((false, 0f), Hit(0, 18));            // 18 × 0.83 = 14.94
		// 18.2 × 0.83 = 15.106 explodes, yet the barrel was at rest, so its impact volume is 0 ×
		// 0.02 × 3 × 0.83 = 0.
		Assert.Equal((true, 0f), Hit(0, 18.2f));
		// With a Hammer the speed sits on its parent Arm while the Hammer itself has none, and the
		// barrel still explodes.
		Assert.True(Hit(0, 18.2f, "Hammer").Item1);
		Scene();
		GameObject still = Obj("Barrel", Body, Box, typeof(BarrelExplosive));
		still.transform.position = new Vector3(10, 0);   // at rest away from the origin, touching the ground after its first step
		Steps(1, 0.02f);
		Host.Contact(still.GetComponent<Collider2D>(), Obj("Ground", Box).GetComponent<Collider2D>());
		Steps(1);
		// A barrel settling onto the ground neither explodes nor makes a sound.
		Assert.True(still != null && GameObject.Find("Sound") == null);
	}

	[Fact]
	public void PlaySoundPlaysAtItsPlaceAndGoesWhenItEnds() {
		Effects.PlaySound(new AudioClip(0.5f), new Vector2(1, 2), 0.2f, 0.9f, 0.3f);
		// After 13 × 0.05 = 0.65 s the sound is still in place and playing; two more steps (0.75
		// s) and it is gone.
		Steps(13, 0.05f);
		GameObject sound = GameObject.Find("Sound");
		AudioSource source = Au(sound);
		Assert.Equal((new Vector2(1, 2), 0.9f, 0.3f, true), ((Vector2)sound.transform.position, source.pitch, source.volume, source.isPlaying));
		Steps(2, 0.05f);
		Assert.True(sound == null);
	}

	[Fact]
	public void AnimationShowsEachSpriteThenGoesAfterItsSound() {
		Sprite[] sprites = { new Sprite(Vector3.one), new Sprite(Vector3.one), new Sprite(Vector3.one) };
		GameObject[] anims = { Obj("Anim", Look, typeof(AnimateAndDestroy)), Obj("Anim", Look, typeof(AnimateAndDestroy), typeof(AudioSource)) };
		// A frame every 0.1 s; the steps are 0.06 s, so the sprite index is checked at 0.24 s and
		// 0.30 s.
		foreach (GameObject a in anims) { a.GetComponent<AnimateAndDestroy>().sprites = sprites; a.GetComponent<AnimateAndDestroy>().freq = 0.1f; }
		AudioSource source = anims[1].GetComponent<AudioSource>();
		source.clip = new AudioClip(1);
		source.Play();
		Steps(4, 0.06f);
		Assert.Same(sprites[1], Sr(anims[0]).sprite);
		Steps(1, 0.06f);
		// Without an AudioSource the animation goes once its sprites have run out, after 5 × 0.06
		// = 0.30 s.
		Assert.True(anims[0] == null);
		Assert.Same(sprites[2], Sr(anims[1]).sprite);
		Steps(11, 0.06f);
		// With a 1 s clip playing it lasts past its sprites: present at 16 × 0.06 = 0.96 s, gone
		// at 1.02 s.
		Assert.False(anims[1] == null);
		Steps(1, 0.06f);
		Assert.True(anims[1] == null);
	}

	[Fact]
	public void FastEmitterMakesBubblesThatRiseFadeAndGo() {
		GameObject emitter = Obj("Emitter", Body, typeof(BubbleEmitter));
		// Speed 4 is above the emitter's threshold of 3.
		Rb(emitter).velocity = new Vector2(4, 0);
		Steps(1);
		GameObject bubble = GameObject.Find("WaterBubble");
		// Stopping the emitter after the first bubble keeps any new bubble from being taken for
		// this one.
		Rb(emitter).velocity = Vector2.zero;
		Assert.InRange(bubble.transform.localScale.x, 0.1f, 0.18f);
		Steps(24);
		Assert.InRange(bubble.transform.position.y, 0.8f, 1.6f);
		Assert.Equal(1, Sr(bubble).color.a);
		float alpha = 1;
		int frames = 25, fading = 0;
		// Counts frames until the bubble is destroyed (capped at 200) and how many of them show it
		// partly transparent; frames starts at 25 for the 1 + 24 steps already run.
		for (; bubble != null && frames < 200; frames++) { alpha = Sr(bubble).color.a; fading += alpha < 1 ? 1 : 0; Steps(1); }
		// At 60 frames a second, a life of 1 to 2.1 s, with about 30 frames (half a second) of
		// fading.
		Assert.InRange(frames * Frame, 1, 2.1f);
		Assert.InRange(fading, 29, 31);
		Assert.InRange(alpha, 0, 0.05f);
	}

	[Fact]
	public void EmitterNeedsSpeedOver3AndWaitsPoint1ToPoint4() {
		Rigidbody2D body = Rb(Obj("Emitter", Body, typeof(BubbleEmitter)));
		// Exactly 3 makes no bubble in 30 frames, so the speed has to be above 3.
		body.velocity = new Vector2(3, 0);
		Steps(30);
		Assert.Null(GameObject.Find("WaterBubble"));
		body.velocity = new Vector2(0, 3.1f);
		List<float> times = new List<float>();
		for (int i = 0; i < 300; i++) {
			Steps(1);
			GameObject b = GameObject.Find("WaterBubble");
			// Renamed so each bubble is timed only in the frame it appears.
			if (b) { times.Add(Time.time); b.name = "Seen"; }
		}
		// One frame of slack on the upper bound, since a bubble is only noticed at the end of the
		// frame it appears in.
		for (int i = 1; i < times.Count; i++) Assert.InRange(times[i] - times[i - 1], 0.099f, 0.4f + Frame);
		// Gaps of 0.1 to 0.4 s over 300 frames (5 s) allow roughly 12 to 50 bubbles.
		Assert.InRange(times.Count, 12, 51);
	}

	[Fact]
	public void BloodGrowsAndFadesOverPoint4ThenGoes() {
		GameObject blood = Obj("Blood", Look, typeof(UpdateBlood));
		Steps(5, 0.05f);
		// After 5 × 0.05 = 0.25 s the blood has scale 0.7 and alpha 0.5.
		Assert.Equal((0.7f, 0.5f), (blood.transform.localScale.x, Sr(blood).color.a));
		Steps(3, 0.05f);
		Assert.False(blood == null);
		Steps(2, 0.05f);
		// Present at 0.4 s and gone at 0.5 s.
		Assert.True(blood == null);
	}

	[Fact]
	public void DustDriftsTurnsGrowsAndFadesThenGoes() {
		// The colour is given as 0–255 values; the red checked below is 110 / 255.
		Effects.CreateDust(fx.woodDustSpr, new Color(110, 99, 92), new Vector2(5, 5), 1);
		GameObject dust = GameObject.Find("Dust");
		Steps(60);
		// After 60 frames (1 s) the dust has drifted 1 unit and turned 10°.
		Assert.InRange(Vector2.Distance(new Vector2(5, 5), dust.transform.position), 0.99f, 1.001f);
		Assert.Equal(10, dust.transform.eulerAngles.z, 3);
		Assert.Equal(110 / 255f, Sr(dust).color.r, 4);
		Assert.InRange(Sr(dust).color.a, 0.3f, 0.55f);
		float scale = 1, alpha = 1;
		int frames = 60;
		for (; dust != null && frames < 200; frames++) { scale = dust.transform.localScale.x; alpha = Sr(dust).color.a; Steps(1); }
		// It lives 1.5 to 2.05 s, growing to about twice its size while fading out.
		Assert.InRange(frames * Frame, 1.5f, 2.05f);
		Assert.InRange(scale, 1.75f, 2.6f);
		Assert.InRange(alpha, 0, 0.02f);
	}

	[Fact]
	public void ExplosionFrameGoesAfterPoint167() {
		GameObject anim = (GameObject)UnityEngine.Object.Instantiate(fx.explosionAnim, Vector3.zero, Quaternion.identity);
		// Present after four 0.05 s steps (0.2 s), gone after the fifth (0.25 s).
		Steps(4, 0.05f);
		Assert.False(anim == null);
		Steps(1, 0.05f);
		Assert.True(anim == null);
	}

	[Fact]
	public void StickerPopsFadesInHoldsFadesOutAndGoes() {
		GameObject sticker = Obj("Sticker", Look, typeof(UpdateSticker2));
		// Traced in 0.05 s steps: small at 0.05 s, half faded in at 0.15 s, full size and opaque
		// at 0.55 s, half faded at 0.85 s, clear at 1.1 s and gone at 1.2 s.
		Steps(1, 0.05f);
		Assert.InRange(sticker.transform.localScale.x, 0.2f, 0.4f);
		Steps(2, 0.05f);
		Assert.Equal(0.5f, Sr(sticker).color.a, 3);
		Steps(8, 0.05f);
		Assert.InRange(sticker.transform.localScale.x, 1.5f, 1.8f);
		Assert.Equal(1, Sr(sticker).color.a);
		Steps(6, 0.05f);
		Assert.Equal(0.5f, Sr(sticker).color.a, 3);
		Steps(5, 0.05f);
		Assert.Equal(0, Sr(sticker).color.a);
		Steps(2, 0.05f);
		Assert.True(sticker == null);
	}

	[Fact]
	public void WormholeOpensSidewaysHoldsThenShrinksFadesAndGoes() {
		GameObject hole = Obj("Wormhole", typeof(AudioSource));
		Wormhole w = hole.AddComponent<Wormhole>();
		w.maxSize = 2;
		Transform Layer() { Transform t = Obj("Layer", Look).transform; t.parent = hole.transform; return t; }
		w.wormhole0 = Layer(); w.wormhole1 = Layer(); w.wormhole2 = Layer();
		AudioSource sound = Au(hole);
		Steps(6, 0.02f);
		// After 6 × 0.02 = 0.12 s it is full height (maxSize 2) but only half wide.
		Assert.Equal(new Vector2(1, 2), (Vector2)hole.transform.localScale);
		// The inner layers have turned by −24° and −48°, read as 336 and 312.
		Assert.Equal((336, 312), (w.wormhole1.localEulerAngles.z, w.wormhole2.localEulerAngles.z));
		Steps(20, 0.02f);
		Assert.Equal(new Vector2(2, 2), (Vector2)hole.transform.localScale);
		Assert.Contains(sound.clip, fx.wormholeSnd);
		Assert.True(sound.isPlaying);
		Steps(21, 0.02f);
		Assert.InRange(hole.transform.localScale.y, 0.75f, 1.25f);
		Assert.InRange(Sr(w.wormhole2.gameObject).color.a, 0.375f, 0.625f);
		// The sound's volume follows the first layer's alpha as the hole fades.
		Assert.Equal(Sr(w.wormhole0.gameObject).color.a, sound.volume);
		Steps(8, 0.02f);
		Assert.True(hole == null);
	}

	[Fact]
	public void TestBoundsPrintsTheLeftEdgeEachFrame() {
		Sr(Obj("Box", Look, typeof(TestBounds))).sprite = new Sprite(new Vector2(2, 2));
		// A 2 × 2 sprite centred on the origin has its left edge at −1; two frames print it twice.
		Assert.Equal("-1\n-1\n", Output(() => Steps(2)));
	}

	[Fact]
	public void TestCollisionTurnsOnASoftHingeSpring() {
		HingeJoint hinge = Obj("Hinge", typeof(HingeJoint), typeof(TestCollision)).GetComponent<HingeJoint>();
		Steps(1);
		Assert.Equal((0.01f, 0.01f, true), (hinge.spring.spring, hinge.spring.damper, hinge.useSpring));
	}

	[Fact]
	public void TestVelocityCountsTheStartsOfAllInstances() {
		// The start count is static and shared by every instance, so it is cleared before
		// counting.
		TestVelocity.cnt = 0;
		GameObject a = Obj("A", typeof(TestVelocity)), b = Obj("B", typeof(TestVelocity));
		Steps(2);
		// Each instance reads 2, the starts of both instances.
		Assert.Equal((2, 2), (a.GetComponent<TestVelocity>().check, b.GetComponent<TestVelocity>().check));
	}

	[Fact]
	public void TestVibrationVibratesOncePerClickOnItsButton() {
		Obj("Vibration", typeof(TestVibration));
		// Two clicks at the same height but different x give one vibration, so only one of the
		// points lies on the button.
		Assert.Equal("[phone] vibrates\n", Output(() => { Click(100, 1230); Click(500, 1230); Steps(3); }));
	}
}
