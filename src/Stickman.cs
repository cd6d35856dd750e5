/*
 * A fighter component holding its type, head, center, root and life. Each one appends itself to
 * the static collection on Awake and can remove itself with DeleteFromCollection.
 * Globals.ClearGame empties the collection between games.
 */
using UnityEngine;

public class Stickman : MonoBehaviour {
	public static Stickman[] collection = new Stickman[0];
	public static int botCount;
	
	public string type;
	public GameObject head;
	public Transform center;
	public Transform root;
	public float life;
	
	// Every fighter joins the collection when it wakes, as Waypoint does.
	void Awake () {
		// The array is copied into one a slot longer, so n fighters cost n copies in all.
		Stickman[] oldCollection = collection;
		collection = new Stickman[oldCollection.Length + 1];
		for (int i = 0; i < oldCollection.Length; i++)
			collection[i] = oldCollection[i];
		collection[oldCollection.Length] = this;
		if (name.Equals("Player1"))
			Globals.player1 = gameObject;
	}
	
	public void DeleteFromCollection() {
		System.Collections.Generic.List<Stickman> list = new System.Collections.Generic.List<Stickman>(collection);
		// List.Remove drops only the first matching entry.
		list.Remove(this);
		collection = list.ToArray();
	}
}
