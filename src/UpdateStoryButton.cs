/*
 * Shows the hover object while the mouse button is held over this collider, and on release
 * restores the normal object and opens an external store page. Moving off the collider, or pausing
 * through Globals.paused, switches back to the normal object.
 */
using UnityEngine;

[System.Serializable]
public class UpdateStoryButton : MonoBehaviour{
	#region GAME_OBJECTS
	public GameObject btnNormal;
	public GameObject btnHover;
	#endregion

	public virtual void Start(){
	}

	public virtual void Update(){
		Vector3 mouseposition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
		Vector2 mousepos2D = new Vector2(mouseposition.x,mouseposition.y);
		// OverlapPoint returns a single collider, so this test can fail where another collider
		// covers the same point.
		if (GetComponent<Collider2D>() == Physics2D.OverlapPoint(mousepos2D) && !Globals.paused ) {
			if(Input.GetMouseButton(0) && btnNormal.activeSelf){
				btnNormal.SetActive(false);
				btnHover.SetActive(true);
			}
			// The URL opens only on a release that follows a press over the button.
			if(Input.GetMouseButtonUp(0) && btnHover.activeSelf){
				btnHover.SetActive(false);
				btnNormal.SetActive(true);

				Application.OpenURL("market://details?id=com.VelvaVan.RagdollDuel");
			}
		} else {
			if(btnHover.activeSelf){
				btnHover.SetActive(false);
				btnNormal.SetActive(true);
			}
		}
	}
}
