/*
 * Applies layerID to the renderer's sorting order whenever it changes, also in edit mode.
 */
using UnityEngine;

[ExecuteInEditMode]
public class MeshSorting : MonoBehaviour {
	public int layerID;
	private int oldValue;
	public void Update () {
		if (layerID != oldValue) {
			oldValue = layerID;
			GetComponent<Renderer>().sortingOrder = layerID;
		}
	}
}
