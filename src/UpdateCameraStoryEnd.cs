/*
 * Follows the first Stickman in targetsArr, easing x and y toward its center each frame in real
 * time. mulTimer is set at Start and reset once the center passes x 247.3. After that reset, the
 * follow speed rises from 10 to 100 over one second. The zoom toward size 2.5 uses the same timer
 * with a factor that reaches full after two seconds.
 */
using UnityEngine;

[System.Serializable]
public class UpdateCameraStoryEnd : MonoBehaviour {
	public UnityScript.Lang.Array targetsArr;
	
	private float mulTimer;
	private bool mulFlag;
	
	void Start () {
		mulTimer = Time.realtimeSinceStartup;
	}
	
	void Update () {
		// The UnityScript array is converted to a Stickman array on every frame, so changes to
		// targetsArr take effect immediately.
		Stickman[] array = targetsArr.ToBuiltin(typeof(Stickman)) as Stickman[];
		float speed = 10;
		
		if (array[0].center.position.x > 247.3f && !mulFlag) {
			mulTimer = Time.realtimeSinceStartup;
			mulFlag = true;
		}
		
		speed = Mathf.Lerp(10, 100, (Time.realtimeSinceStartup - mulTimer) / 1);
		Camera.main.orthographicSize = Mathf.Lerp(Camera.main.orthographicSize, 2.5f, (Time.realtimeSinceStartup - mulTimer) / 2);
		
		float posX = Mathf.Lerp(transform.position.x, array[0].center.position.x, Time.deltaTime * speed);
		transform.position = new Vector3(posX, transform.position.y, transform.position.z);
		
		float posY = Mathf.Lerp(transform.position.y, array[0].center.position.y, Time.deltaTime * speed);
		transform.position = new Vector3(transform.position.x, posY, transform.position.z);
	}
}
