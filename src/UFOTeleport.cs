/*
 * Pulls the player's head toward this object and upward after the player touches its trigger. Once
 * the head has stayed above height 8 for more than a second, it fades the screen out and moves the
 * player, the level frame and the level colliders to a new area. Update is driven by two flags:
 * isActive, set once by OnTriggerEnter2D, and teleportFlag, set once after the move. fadeTimer is
 * reset to the current time on each frame the head is at or below 8, so the time since it was last
 * reset measures how long the head has been above. The move also adds two to
 * storyController.progress, sets new UpdateCamera points and clears its ready flags, and swaps
 * ambient sounds 3 and 4.
 */
using UnityEngine;

[System.Serializable]
public class UFOTeleport : MonoBehaviour {
	
	public SpriteRenderer screenFader;
	
	public Transform levelFrame;
	public Transform levelColliders;
	public StoryController storyController;
	
	public bool isActive;
	public bool teleportFlag;
	
	private Stickman player;
	private SpriteRenderer sprite;
	
	private float fadeTimer;
	
	private UpdateCamera cam;
	
	void Start () {
		player = Globals.player1.GetComponent<Stickman>();
		sprite = GetComponent<SpriteRenderer>();
		cam    = Camera.main.GetComponent<UpdateCamera>();
	}
	
	void Update() {
		float distance = Vector2.Distance(new Vector2(transform.position.x, transform.position.y), new Vector2(player.head.transform.position.x, player.head.transform.position.y));
		// Lerp clamps its factor to 0..1, so volume is 1 within 2 units of the head and 0 from 6
		// units on; a distance of 4 gives a factor of 0.5 and a volume of 0.5.
		float volume = Mathf.Lerp(1, 0, distance / 4 - 0.5f);
		if (volume > 0 && !GetComponent<AudioSource>().isPlaying) {
			GetComponent<AudioSource>().Play();
		}
		
		if (GetComponent<AudioSource>().isPlaying)
			print ("playing");
		
		if (!teleportFlag) {
			if (isActive) {
				Color spriteColor = sprite.color;
				spriteColor.a = 1;
				sprite.color = spriteColor;
				GetComponent<AudioSource>().volume = 1 * volume;
				Vector2 velocity = player.head.GetComponent<Rigidbody2D>().velocity;
				// Horizontal speed is ten times the sideways offset from this object, which pulls
				// the head toward it, while a fixed upward speed of 8 lifts it.
				velocity.x = (transform.position.x - player.head.transform.position.x) * 10;
				velocity.y = 8;
				player.head.GetComponent<Rigidbody2D>().velocity = velocity;
			}
			else {
				Color spriteColor = sprite.color;
				// Sine runs from -1 to 1, so alpha pulses between about 0.15 (0.5/3.3333) and 0.75
				// (2.5/3.3333); the sound volume follows the same curve scaled by distance.
				spriteColor.a = (Mathf.Sin(Time.time * 6) + 1.5f) / 3.3333f;
				sprite.color = spriteColor;
				GetComponent<AudioSource>().volume = (Mathf.Sin(Time.time * 6) + 1.5f) / 3.3333f * volume;
			}
		}
			
		if (!teleportFlag) {
			if (player.head.transform.position.y > 8) {
				Color faderColor = screenFader.color;
				// The fader goes from clear to opaque over the first second above height 8, and
				// ambient sound 3 fades out over the same second.
				faderColor.a = Mathf.Lerp(0, 1, Time.time - fadeTimer);
				screenFader.color = faderColor;
				
				storyController.ambientSound[3].volume = Mathf.Lerp(1, 0, Time.time - fadeTimer);
			}
			else
				fadeTimer = Time.time;
			
			// This can only pass after the head has stayed above 8 for over a second, because any
			// frame at or below that height resets fadeTimer.
			if (Time.time - fadeTimer > 1) {
				PositionPlayer(player.transform, new Vector2(173, 48.5f));
				
				storyController.ambientSound[3].Stop();
				storyController.ambientSound[4].Play();
				
				levelColliders.gameObject.SetActive(true);
				
				Vector3 framePosition = levelFrame.position;
				framePosition.x = 178.5f;
				framePosition.y = 50;
				levelFrame.position = framePosition;
				
				Vector3 collidersPosition = levelColliders.position;
				collidersPosition.x = 178.5f;
				collidersPosition.y = 50;
				levelColliders.position = collidersPosition;
				
				GetComponent<AudioSource>().Stop();
				storyController.progress+=2;
				
				// With level width W and progress p after the increment, the camera's previous
				// point is at x=(p-1)W and its next point at x=pW.
				cam.prevPoint = new Vector2((storyController.progress-1) * Globals.levelWidth, 0);
				cam.nextPoint = new Vector2(storyController.progress * Globals.levelWidth, 0);
				cam.gameReady = false;
				cam.camReady = false;
				GravityStoryLevel_1.g = 0;
				
				teleportFlag = true;
			}
		}
		else {
			if (isActive) {
				// fadeTimer stops updating once teleportFlag is set, and the move happened when
				// just over one second had passed. Subtracting one more second therefore starts
				// the fader near opaque and clears it over the following second. Ambient sound 4
				// is already at full volume by this point.
				float a = Mathf.Lerp(1, 0, Time.time - fadeTimer - 1);
				
				Color faderColor = screenFader.color;
				faderColor.a = a;
				screenFader.color = faderColor;
				
				storyController.ambientSound[4].volume = Mathf.Lerp(0, 1, Time.time - fadeTimer);
			}
		}
	}
	
	
	void OnTriggerEnter2D(Collider2D coll) {
		// Only a collider whose root object is named "Player1" activates this, and only while it
		// is not already active.
		if (coll.transform.root.gameObject.name.Equals("Player1") && !isActive) {
			levelColliders.gameObject.SetActive(false);
			isActive = true;
		}
	}
	
	/// <summary>
	/// Moves every direct child of player so that the first child lands on pos, keeping each
	/// child's offset from that first child. The first child's position is read before the loop, so
	/// the offsets all use its old place. Children with a Rigidbody2D are moved through the body
	/// and stopped; the others are moved by transform.
	/// </summary>
	public void PositionPlayer(Transform player, Vector2 pos) {	
		Vector2 headPosition = new Vector2(player.GetChild(0).transform.position.x, player.GetChild(0).transform.position.y);
		
		foreach (Transform t in player)
			if (t.GetComponent<Rigidbody2D>()) {
				t.GetComponent<Rigidbody2D>().position = pos + ((Vector2)t.position - headPosition);
				t.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
			}
			else {
				t.transform.position = pos + ((Vector2)t.position - headPosition);
			}
	}
}
