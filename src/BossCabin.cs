/// <summary>
/// Handles the boss robot's cabin window. Collisions play an impact sound at most once per 0.25
/// seconds, and a fast-moving parent body cracks the window one sprite further, with cracks at
/// least 0.3 seconds apart. The fourth crack breaks the cabin: the pilot, collider, AI, Stickman
/// and hammer scripts are removed, the robot moves to layer 13, and CreateBot spawns a new stickman
/// bot in its place, with layers 8 and 13 ignoring each other. Update restores those collisions
/// once the player and the new bot are both more than 3 units from the cabin.
/// </summary>
[System.Serializable]
public class BossCabin : UnityEngine.MonoBehaviour
{
	public UnityEngine.AudioClip impactSnd;
	
	public UnityEngine.AudioClip crackSnd;
	
	public UnityEngine.AudioClip breakSnd;
	
	public UnityEngine.AudioSource selfAudio;
	
	public UnityEngine.Sprite[] windowCracked;
	
	public UnityEngine.GameObject pilot;
	
	public bool distFlag;
	
	public BossRoboSounds bossRoboSounds;
	
	public UpdatePunch[] bossHammers;
	
	private bool hitFlag;
	
	private float hitFlagTimer;
	
	/// <summary>
	/// Starts at -1, so the first three cracks show windowCracked[0], [1] and [2] and the fourth
	/// shows [3]; the array needs at least four sprites.
	/// </summary>
	private int cabinState;
	
	private Stickman bot;
	
	private float crackTimer;
	
	private Stickman player;
	
	public virtual void Start()
	{
		this.hitFlag = true;
		this.hitFlagTimer = UnityEngine.Time.time;
		this.cabinState = -1;
		this.player = Globals.player1.GetComponent<Stickman>();
	}
	
	public virtual void Update()
	{
		if (UnityEngine.Time.time > this.hitFlagTimer)
		{
			this.hitFlag = true;
		}
		// Once distFlag is set this check stops, and it cannot pass while no bot has been created.
		if (!this.distFlag)
		{
			if (this.bot != null)
			{
				if (!(UnityEngine.Vector2.Distance(new UnityEngine.Vector2(this.transform.position.x, this.transform.position.y), new UnityEngine.Vector2(this.player.center.transform.position.x, this.player.center.transform.position.y)) <= 3))
				{
					if (!(UnityEngine.Vector2.Distance(new UnityEngine.Vector2(this.transform.position.x, this.transform.position.y), new UnityEngine.Vector2(this.bot.center.transform.position.x, this.bot.center.transform.position.y)) <= 3))
					{
						UnityEngine.Physics2D.IgnoreLayerCollision(8, 13, false);
						this.distFlag = true;
					}
				}
			}
		}
	}
	
	public virtual void LateUpdate()
	{
	}
	
	public virtual void OnCollisionEnter2D(UnityEngine.Collision2D coll)
	{
		if (this.hitFlag)
		{
			float impactSpeed = 1;
			// Hits by Player1's parts, or by a Hammer's parent, use the hitter's speed, and any
			// other hit uses the cabin parent's own speed. If the hitter has no rigidbody, the
			// default of 1 stands.
			if (coll.collider.gameObject.transform.root.name.Equals("Player1"))
			{
				UnityEngine.Rigidbody2D body = coll.collider.gameObject.GetComponent<UnityEngine.Rigidbody2D>();
				if (coll.collider.gameObject.name.Equals("Hammer"))
				{
					body = coll.collider.gameObject.transform.parent.GetComponent<UnityEngine.Rigidbody2D>();
				}
				if (body)
				{
					impactSpeed = body.velocity.magnitude;
				}
			}
			else
			{
				impactSpeed = this.transform.parent.GetComponent<UnityEngine.Rigidbody2D>().velocity.magnitude;
			}
			print(this.transform.parent.GetComponent<UnityEngine.Rigidbody2D>().velocity.magnitude);
			this.selfAudio.clip = this.impactSnd;
			this.selfAudio.Play();
			// Volume runs from 0.1 to 0.6 and pitch from 0.8 to 1 as speed rises to 10, and Lerp
			// clamps beyond that. A speed of 5 gives volume 0.35 times Globals.loudSound and pitch
			// 0.9.
			this.selfAudio.volume = UnityEngine.Mathf.Lerp(.1f, .6f, impactSpeed / 10) * Globals.loudSound;
			this.selfAudio.pitch = UnityEngine.Mathf.Lerp(.8f, 1f, impactSpeed / 10f);
			this.hitFlag = false;
			this.hitFlagTimer = UnityEngine.Time.time + .25f;
			// Cracking depends on the parent body's own speed, not on the hitter's.
			if (this.transform.parent.GetComponent<UnityEngine.Rigidbody2D>().velocity.magnitude > 7)
			{
				this.Crack();
			}
		}
	}
	
	public virtual void Crack()
	{
		if (UnityEngine.Time.time > (this.crackTimer + .3f))
		{
			this.cabinState++;
			// Clamped, so any crack after the break stays at state 3 and replays the break sound.
			if (this.cabinState > 3)
			{
				this.cabinState = 3;
			}
			if (this.cabinState < 3)
			{
				this.GetComponent<UnityEngine.AudioSource>().clip = this.crackSnd;
			}
			if (this.cabinState == 3)
			{
				this.GetComponent<UnityEngine.AudioSource>().clip = this.breakSnd;
				UnityEngine.Object.Destroy(this.pilot);
				UnityEngine.Object.Destroy(this.GetComponent<UnityEngine.Collider2D>());
				UnityEngine.Object.Destroy(this.transform.root.GetComponent<AI>());
				this.transform.root.GetComponent<Stickman>().DeleteFromCollection();
				UnityEngine.Object.Destroy(this.transform.root.GetComponent<Stickman>());
				Sys.ChangeLayer(this.transform.root, 13);
				this.bot = this.CreateBot(new UnityEngine.Vector2(this.transform.position.x, this.transform.position.y));
				// Keeps the new bot on layer 8 from colliding with the wreck on layer 13 until
				// Update finds both the player and the bot clear of the cabin.
				UnityEngine.Physics2D.IgnoreLayerCollision(8, 13, true);
				foreach (UpdatePunch hammer in this.bossHammers)
				{
					UnityEngine.Object.Destroy(hammer);
				}
				this.bossRoboSounds.Delete();
			}
			this.GetComponent<UnityEngine.AudioSource>().Play();
			this.GetComponent<UnityEngine.SpriteRenderer>().sprite = this.windowCracked[this.cabinState];
			this.crackTimer = UnityEngine.Time.time;
		}
	}
	
	public virtual Stickman CreateBot(UnityEngine.Vector2 pos)
	{
		// With botCount 2 the name is "Bot3"; the Find calls below look up Head and Center under
		// an object with this name.
		string botName = "Bot" + (Stickman.botCount + 1);
		UnityEngine.GameObject robot = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(Globals.data.stickman, new UnityEngine.Vector3(0, 0, 0), UnityEngine.Quaternion.identity);
		robot.name = botName;
		robot.AddComponent<AI>();
		robot.AddComponent(typeof(BossBotMaxDrag));
		Stickman stickman;
		UnityEngine.GameObject go;
		StickmanColor stickmanColor;
		UnityEngine.Vector3 robotPosition = robot.transform.position;
		// Only x and y come from pos, and z keeps the instantiated value of 0.
		robotPosition.x = pos.x;
		robotPosition.y = pos.y;
		robot.transform.position = robotPosition;
		Sys.ChangeLayer(robot.transform, 8);
		stickman = robot.GetComponent<Stickman>();
		stickman.life = 1f;
		stickman.head = UnityEngine.GameObject.Find(robot.name + "/Head");
		stickman.center = UnityEngine.GameObject.Find(robot.name + "/Center").transform;
		stickman.root = stickman.head.transform.root;
		stickman.type = "Bot";
		Stickman.botCount++;
		// Registers the bot with the story controller as the boss. It then gets a
		// HealthRegenerator, parented to its center, that points at the scene object named
		// HealthRegenPoint.
		Globals.storyController.bossBot = stickman;
		Globals.storyController.bossCollider2.SetActive(false);
		UnityEngine.Vector3 framePosition = Globals.storyController.frame_Rt_Bottom.transform.position;
		framePosition.x = 247.5f;
		Globals.storyController.frame_Rt_Bottom.transform.position = framePosition;
		go = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(Globals.data.healthRegenerator, stickman.center.position, UnityEngine.Quaternion.identity);
		go.name = "HealthRegenerator";
		go.transform.parent = stickman.center;
		go.GetComponent<HealthRegenerator>().stickman = stickman;
		go.GetComponent<HealthRegenerator>().regenPoint = UnityEngine.GameObject.Find("HealthRegenPoint").transform;
		Globals.storyController.bossHealthRegen = go.GetComponent<HealthRegenerator>();
		stickmanColor = robot.GetComponent<StickmanColor>();
		stickmanColor.ChangeColor(robot.transform, new UnityEngine.Color32(153, 123, 45, 255));
		return stickman;
	}
}
