/*
 * Adds every waypoint to a shared static list in Awake. In Start, it links each waypoint to every
 * other waypoint reachable by an unobstructed Physics2D linecast under Globals.aiCastFilter, and
 * it draws those links in green for debugging.
 */
using UnityEngine;
using System;

[System.Serializable]
public class Waypoint : MonoBehaviour {
	public Waypoint[] nextPoint = new Waypoint[0];
	public int num;
	public bool teleport;
	public Waypoint seqTeleport;
	
	private int oldLength;
	
	[System.NonSerialized]
	public static Waypoint[] collection = new Waypoint[0];
	
	void Awake () {
		// num is this waypoint's index in collection; the array is grown by one through a full
		// copy for each waypoint.
		num = collection.Length;
		Waypoint[] oldCollection = collection;
		collection = new Waypoint[oldCollection.Length + 1];
		for (int i = 0; i < oldCollection.Length; i++)
			collection[i] = oldCollection[i];
		collection[oldCollection.Length] = GetComponent<Waypoint>();
	}
	
	
	void Start () {	
		for (int i = 0; i < collection.Length; i++) {
			// A linecast that hits nothing returns a null hit, so this keeps waypoints with a
			// clear line of sight and excludes this waypoint itself.
			if (!Physics2D.Linecast (new Vector2(transform.position.x, transform.position.y), collection[i].transform.position, Globals.aiCastFilter) && collection[i] != GetComponent<Waypoint>()) {
				Waypoint[] oldArray = nextPoint;
				nextPoint = new Waypoint[oldArray.Length + 1];
				for (int j = 0; j < oldArray.Length; j++)
					nextPoint[j] = oldArray[j];
				nextPoint[oldArray.Length] = collection[i];
			}
		}
	}
	
	void Update () {
	}
	
	/// <summary>
	/// Each link is drawn in the Scene view for 0.1 seconds and is redrawn on every GUI call.
	/// </summary>
	void OnGUI () {
		for (int i = 0, l = nextPoint.Length; i < l; i++) {
			Debug.DrawLine (transform.position, nextPoint[i].transform.position, Color.green, 0.1f);
		}
	}
	
	void OnDestroy () {
	}
}
