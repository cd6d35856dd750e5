/*
 * A component with one static float g, shared by every instance.
 */
using UnityEngine;

public class GravityStoryLevel_1 : MonoBehaviour {
	public static float g;
}
