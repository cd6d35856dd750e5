/*
 * Drags an object with the mouse through its Rigidbody2D. Update tracks the cursor in world space
 * and starts a drag when the left button is pressed inside the object's box. While dragging, it
 * pulls the body toward the cursor by setting its velocity, and on release it makes the body
 * kinematic again. During a drag, OnCollisionStay2D moves the object straight to the cursor target
 * if that spot is free and plays its AudioSource. It sets Time.timeScale to 1 while it runs and
 * leaves it at 0.
 */
using UnityEngine;

public class DragButton : MonoBehaviour {
	public float size = 1.0f;
	private Vector3 mousePoint;
	private Vector3 globalWorldPoint;
	private Camera cam;
	private bool mouseHitFlag = false;
	/// <summary>
	/// World-space offset from the object's position to the cursor at press time. It lets the
	/// object keep the same grip point instead of snapping its centre under the cursor.
	/// </summary>
	private Vector3 mouseHitOffset;
	private GUIText gText;
	
	private SpriteRenderer spriteRendererComp;
	
	/// <summary>
	/// Never assigned, so it stays 0 and only the circle branch runs.
	/// </summary>
	private int colliderType; // 0 - CircleCollider, 1 - BoxCollider
	
	public void Update () {
		// Camera.main and the cursor's world point are refreshed every frame. OnCollisionStay2D
		// reuses globalWorldPoint from the most recent Update.
		cam = Camera.main;
		mousePoint = new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0.0f);
		globalWorldPoint = cam.ScreenToWorldPoint(mousePoint);
		
		float scaleX = transform.localScale.x;
		float scaleY = transform.localScale.y;
		
		// The hit test uses localScale, not renderer bounds, and excludes the edges. At position
		// (0,0) and scale (2,2), a press at x or y of exactly ±1 misses.
		if (Input.GetMouseButtonDown(0)) {
			if (!(globalWorldPoint.x <= transform.position.x - scaleX/2) &&
				!(globalWorldPoint.x >= transform.position.x + scaleX/2) &&
				!(globalWorldPoint.y <= transform.position.y - scaleY/2) &&
				!(globalWorldPoint.y >= transform.position.y + scaleY/2)
			) {
				
				GetComponent<Rigidbody2D>().isKinematic = false; // без этой строки ошибка - слишком близко к границе GUARDL_VELOCITY
				
				
				mouseHitFlag = true;
				mouseHitOffset = globalWorldPoint - transform.position;
			}
		}
		if (Input.GetMouseButtonUp(0)) {
			GetComponent<Rigidbody2D>().isKinematic = true;
			mouseHitFlag = false;
		}
		
		// Velocity is the remaining gap times 30. A gap of 0.1 units gives 3 units per second, and
		// the speed falls as the gap closes.
		if (mouseHitFlag) {
			float maxSpeed = 30;
			
			Vector2 curV = GetComponent<Rigidbody2D>().velocity;
			curV.x = (globalWorldPoint.x - mouseHitOffset.x - transform.position.x)*maxSpeed;
			GetComponent<Rigidbody2D>().velocity = curV;
			
			// The velocity is read back before y is set, so the x just written is kept.
			curV = GetComponent<Rigidbody2D>().velocity;
			curV.y = (globalWorldPoint.y - mouseHitOffset.y - transform.position.y)*maxSpeed;
			GetComponent<Rigidbody2D>().velocity = curV;
		}
	}

	public void OnCollisionStay2D (Collision2D coll) {
		Time.timeScale = 1; // иначе столкновения не отслеживаются!!!
		
		print("Collided!!!");
		if(mouseHitFlag) {
			Vector2 boundsSize = GetComponent<Renderer>().bounds.size;
			
			if (colliderType == 1) {
				if(!Physics2D.OverlapArea(
					new Vector2(globalWorldPoint.x - mouseHitOffset.x - boundsSize.x/2, globalWorldPoint.y - mouseHitOffset.y - boundsSize.y/2), 
					new Vector2(globalWorldPoint.x - mouseHitOffset.x + boundsSize.x/2, globalWorldPoint.y - mouseHitOffset.y + boundsSize.y/2),
					9)
				) {
					Vector3 pos = transform.position;
					pos.x = globalWorldPoint.x - mouseHitOffset.x;
					transform.position = pos;
					pos = transform.position;
					pos.y = globalWorldPoint.y - mouseHitOffset.y;
					transform.position = pos;
				} else {
					Debug.DrawLine(
						new Vector3(globalWorldPoint.x - mouseHitOffset.x - boundsSize.x/2, globalWorldPoint.y - mouseHitOffset.y - boundsSize.y/2, 0),
						new Vector3(globalWorldPoint.x - mouseHitOffset.x - boundsSize.x/2, globalWorldPoint.y - mouseHitOffset.y + boundsSize.y/2, 0)
					);
					Debug.DrawLine(
						new Vector3(globalWorldPoint.x - mouseHitOffset.x + boundsSize.x/2, globalWorldPoint.y - mouseHitOffset.y - boundsSize.y/2, 0),
						new Vector3(globalWorldPoint.x - mouseHitOffset.x + boundsSize.x/2, globalWorldPoint.y - mouseHitOffset.y + boundsSize.y/2, 0)
					);
					Debug.DrawLine(
						new Vector3(globalWorldPoint.x - mouseHitOffset.x - boundsSize.x/2, globalWorldPoint.y - mouseHitOffset.y - boundsSize.y/2, 0),
						new Vector3(globalWorldPoint.x - mouseHitOffset.x + boundsSize.x/2, globalWorldPoint.y - mouseHitOffset.y - boundsSize.y/2, 0)
					);
					Debug.DrawLine(
						new Vector3(globalWorldPoint.x - mouseHitOffset.x - boundsSize.x/2, globalWorldPoint.y - mouseHitOffset.y + boundsSize.y/2, 0),
						new Vector3(globalWorldPoint.x - mouseHitOffset.x + boundsSize.x/2, globalWorldPoint.y - mouseHitOffset.y + boundsSize.y/2, 0)
					);
				}
			}
			
			if (colliderType == 0) {
				// Circle test at the drag target, with a radius of half the renderer's width and 9
				// passed as the layer mask. The object is moved only when nothing overlaps.
				if(!Physics2D.OverlapCircle(
					new Vector2(globalWorldPoint.x - mouseHitOffset.x, globalWorldPoint.y - mouseHitOffset.y), 
					GetComponent<Renderer>().bounds.size.x/2,
					9)
				) {
					Vector3 pos = transform.position;
					pos.x = globalWorldPoint.x - mouseHitOffset.x;
					transform.position = pos;
					pos = transform.position;
					pos.y = globalWorldPoint.y - mouseHitOffset.y;
					transform.position = pos;
					
					// The sound starts only if it is not already playing, so a held drag does not
					// restart it on every collision callback.
					if (!GetComponent<AudioSource>().isPlaying)
						GetComponent<AudioSource>().Play();
				} else {
					// When the spot is blocked, this draws a cross of the circle's diameter at the
					// target spot in the Scene view.
					Debug.DrawLine(
						new Vector3(globalWorldPoint.x - mouseHitOffset.x - GetComponent<Renderer>().bounds.size.x/2, globalWorldPoint.y - mouseHitOffset.y, 0),
						new Vector3(globalWorldPoint.x - mouseHitOffset.x + GetComponent<Renderer>().bounds.size.x/2, globalWorldPoint.y - mouseHitOffset.y, 0)
					);
					Debug.DrawLine(
						new Vector3(globalWorldPoint.x - mouseHitOffset.x, globalWorldPoint.y - mouseHitOffset.y - GetComponent<Renderer>().bounds.size.x/2, 0),
						new Vector3(globalWorldPoint.x - mouseHitOffset.x, globalWorldPoint.y - mouseHitOffset.y + GetComponent<Renderer>().bounds.size.x/2, 0)
					);
				}
			}
		}
		Time.timeScale = 0; 
	}
}
