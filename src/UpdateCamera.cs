/*
 * Each frame, it recomputes maxFov as the orthographic size at which the view spans levelWidth,
 * then runs one of two modes. When gameReady is set, it centres on the heads of the Stickman
 * entries at target1 and target2 and sizes the view to fit both. It eases toward that size quickly
 * once camReady is set, and slowly until two seconds after camReadyTime. In game mode 3, while
 * both flags are false, it follows player1 and sets the size from its position between prevPoint
 * and nextPoint. Both modes clamp the size to 2..maxFov and push the camera back inside
 * levelLF..levelRT horizontally.
 */
using UnityEngine;

[System.Serializable]
public class UpdateCamera : MonoBehaviour {

	private float dist;
	
	private int target1;
	private int target2;
	
	private Stickman player1;
	
	private float camReadyTime;
	
	public bool camReady;
	public bool gameReady;
	public Vector2 prevPoint;
	public Vector2 nextPoint;
	
	public float maxFov;
	
	void Start() {
		target1 = 0;
		target2 = 1;
		
		// Outside game mode 3, both flags start true, so tracking begins on the first frame; in
		// mode 3 they start false.
		if (Globals.gameMode != 3) {
			camReady = true;
			gameReady = true;
		}
		
		foreach (Stickman p in Stickman.collection)
			if (p.name.Equals("Player1")) {
				player1 = p;
				break;
			}
	}
	
	void FixedUpdate() {
	}

	void Update() {		
		float sW = Screen.width;
		float sH = Screen.height;
		
		// Orthographic size is half the view height, so half the level width times height/width
		// makes the view exactly one level wide; a width of 20 on a 1920x1080 screen gives
		// 10*0.5625=5.625.
		maxFov = Globals.levelWidth/2f * (sH / sW);
		
		if (gameReady && Stickman.collection.Length > 1 && !Globals.gameOver) {
			float posX = (Stickman.collection[target1].head.transform.position.x + Stickman.collection[target2].head.transform.position.x) / 2;
			transform.position = new Vector3(posX, transform.position.y, transform.position.z);
			
			float posY = (Stickman.collection[target1].head.transform.position.y + Stickman.collection[target2].head.transform.position.y) / 2;
			transform.position = new Vector3(transform.position.x, posY, transform.position.z);
			
			dist = Vector2.Distance(new Vector2(Stickman.collection[target1].head.transform.position.x, Stickman.collection[target1].head.transform.position.y),
			new Vector2(Stickman.collection[target2].head.transform.position.x, Stickman.collection[target2].head.transform.position.y));
			
			// Size is half the vertical gap plus 1, replaced by the full horizontal gap plus 1
			// when that is larger. Heads 6 apart in x and 2 in y give max(2, 7)=7. Level 3 then
			// adds half the straight distance.
			float size = Mathf.Abs(Stickman.collection[target1].head.transform.position.y - Stickman.collection[target2].head.transform.position.y) / 2 + 1;
		
			if (size < Mathf.Abs(Stickman.collection[target1].head.transform.position.x - Stickman.collection[target2].head.transform.position.x)+1)
				size = Mathf.Abs(Stickman.collection[target1].head.transform.position.x - Stickman.collection[target2].head.transform.position.x)+1;
		
			if (Globals.levelNum == 3) size += dist / 2;
			
			if (!camReady) {
				float camReadyDelay = 2;
				
				// During the first two seconds, the size eases in at a rate of deltaTime;
				// afterwards it eases ten times faster.
				GetComponent<Camera>().orthographicSize = Mathf.Lerp(GetComponent<Camera>().orthographicSize, size, 1 * Time.deltaTime);
				
				if (Time.time - camReadyTime > camReadyDelay)
					camReady = true;
			}
			else
				GetComponent<Camera>().orthographicSize = Mathf.Lerp(GetComponent<Camera>().orthographicSize, size, 10 * Time.deltaTime);
		
			// 'if' for limited dezoom
			
			if (GetComponent<Camera>().orthographicSize < 2) GetComponent<Camera>().orthographicSize = 2;
			if (GetComponent<Camera>().orthographicSize > maxFov) GetComponent<Camera>().orthographicSize = maxFov;
			
			// 'if' for limited screen borders
			
			float camCameraLF = GetComponent<Camera>().ScreenToWorldPoint(new Vector3(0, 0, 0)).x;
			float camCameraRT = GetComponent<Camera>().ScreenToWorldPoint(new Vector3(Screen.width, 0, 0)).x;
			float camCameraUP = GetComponent<Camera>().ScreenToWorldPoint(new Vector3(0, Screen.height, 0)).y;
			float camCameraDW = GetComponent<Camera>().ScreenToWorldPoint(new Vector3(0, 0, 0)).y;
			
			if (camCameraLF < Globals.levelLF) {
				float overflowLF = Mathf.Abs(camCameraLF - Globals.levelLF);
				transform.position = new Vector3(transform.position.x + overflowLF, transform.position.y, transform.position.z);
			}
			
			if (camCameraRT > Globals.levelRT) {
				float overflowRT = Mathf.Abs(camCameraRT - Globals.levelRT);
				transform.position = new Vector3(transform.position.x - overflowRT, transform.position.y, transform.position.z);
			}
		}
		
		if (Globals.gameMode == 3 && !camReady && !gameReady && !Globals.gameOver) {
			if (player1) {
				Vector2 t = Vector2.zero;
				Vector2 pos = Vector2.Lerp(transform.position, player1.center.transform.position + (Vector3)t, 4 * Time.deltaTime);
			
				// The camera moves toward player1's center with an easing factor of 10*deltaTime.
				pos = Vector2.Lerp(transform.position, player1.center.transform.position, 10 * Time.deltaTime);
				transform.position = new Vector3(pos.x, transform.position.y, transform.position.z);
				transform.position = new Vector3(transform.position.x, pos.y, transform.position.z);
			}
			
			float velocity = Vector2.Distance(Vector2.zero, player1.head.GetComponent<Rigidbody2D>().velocity);
			
			float dist = nextPoint.x - prevPoint.x;
			
			// The factor is the remaining distance to nextPoint over the prevPoint-to-nextPoint
			// span. With points at x 20 and 40 and the camera at 30, the factor is 0.5, so the
			// size is halfway between maxFov and 2.5. It reaches 2.5 at prevPoint and maxFov at
			// nextPoint.
			GetComponent<Camera>().orthographicSize = Mathf.Lerp(maxFov, 2.5f, Mathf.Abs(nextPoint.x - transform.position.x) / dist);
			
			// Refreshed every frame in this mode, so the slow two-second zoom of the other mode is
			// timed from the last frame spent here.
			camReadyTime = Time.time;
			
			if (GetComponent<Camera>().orthographicSize < 2) GetComponent<Camera>().orthographicSize = 2;
			if (GetComponent<Camera>().orthographicSize > maxFov) GetComponent<Camera>().orthographicSize = maxFov;
			
			// 'if' for limited screen borders
			
			float camCameraLF = GetComponent<Camera>().ScreenToWorldPoint(new Vector3(0, 0, 0)).x;
			float camCameraRT = GetComponent<Camera>().ScreenToWorldPoint(new Vector3(Screen.width, 0, 0)).x;
			float camCameraUP = GetComponent<Camera>().ScreenToWorldPoint(new Vector3(0, Screen.height, 0)).y;
			float camCameraDW = GetComponent<Camera>().ScreenToWorldPoint(new Vector3(0, 0, 0)).y;
			
			if (camCameraLF < Globals.levelLF) {
				float overflowLF = Mathf.Abs(camCameraLF - Globals.levelLF);
				transform.position = new Vector3(transform.position.x + overflowLF, transform.position.y, transform.position.z);
			}
			
			if (camCameraRT > Globals.levelRT) {
				float overflowRT = Mathf.Abs(camCameraRT - Globals.levelRT);
				transform.position = new Vector3(transform.position.x - overflowRT, transform.position.y, transform.position.z);
			}
		}
	}
}
