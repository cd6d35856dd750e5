/*
 * Static helpers used across the game. The typed save and load wrappers go through PlayerPrefs,
 * storing a bool as 0 or 1 and a Vector2 as two float keys suffixed _X and _Y. There are also
 * small conversion, vector, random and rectangle helpers.
 */
using UnityEngine;

public class Sys : MonoBehaviour {
	public void Start () {
	}
	
	//---------------------- СОХРАНЕНИЕ ---------------------------
	
	public static void SaveBool(string keyName, bool value) {
		int tmpNum = 1;
		if(!value)
			tmpNum = 0;
		PlayerPrefs.SetInt(keyName, tmpNum);
	}
	
	/// <summary>
	/// A missing key reads as 0 and gives false. Only positive values give true, whereas IntToBool
	/// below treats negatives as true.
	/// </summary>
	public static bool LoadBool(string keyName) {
		bool b = false;
		int i = PlayerPrefs.GetInt(keyName, 0);
		if(i != 0 && i > 0)
			b = true;
		
		return b;
	}
	
	public static void SaveInt(string keyName, int num) {
		PlayerPrefs.SetInt(keyName, num);
	}
	
	public static int LoadInt(string keyName) {		
		return PlayerPrefs.GetInt(keyName, 0);
	}
	
	public static void SaveFloat(string keyName, float num) {
		PlayerPrefs.SetFloat(keyName, num);
	}
	
	public static float LoadFloat(string keyName) {		
		return PlayerPrefs.GetFloat(keyName, 0);
	}
	
	public static void SaveVector2(string keyName, Vector2 vec) {
		float x = vec.x, y = vec.y;
		
		PlayerPrefs.SetFloat(keyName + "_X", x);
		PlayerPrefs.SetFloat(keyName + "_Y", y);
	}
	
	public static Vector2 LoadVector2(string keyName) {
		Vector2 vec = Vector2.zero;
		
		// Each component is truncated toward zero, so a saved 168.7 loads as 168 and -0.5 as 0.
		int x = (int)PlayerPrefs.GetFloat(keyName + "_X", 0);
		int y = (int)PlayerPrefs.GetFloat(keyName + "_Y", 0);
		
		vec = new Vector2(x, y);
		
		return vec;
	}
	
	//`-------------------- КОНЕЦ СОХРАНЕНИЯ -------------------------
	
	
	//--------------------- ИНТ В БУЛ и НАОБОРОТ -----------------------
	
	public static bool IntToBool(int num) {
		bool b = true;
		if(num == 0)
			b = false;
		return b;
	}
	public static int BoolToInt(bool value) {
		int b = 1;
		if(!value)
			b = 0;
		return b;
	}
	//--------------------- КОНЕЦ ИНТ В БУЛ и НАОБОРОТ -----------------------
	
	//--------------------- ВЕКТОРА -----------------------
	
	public static Vector2 RotateVector2(Vector2 vec, float angle) {
		// Rotates counterclockwise by angle in degrees, so (1, 0) turned by 90 gives about (0, 1).
		Vector2 newVec = new Vector2(
			vec.x*Mathf.Cos(angle*Mathf.Deg2Rad) - vec.y*Mathf.Sin(angle*Mathf.Deg2Rad),
			vec.y*Mathf.Cos(angle*Mathf.Deg2Rad) + vec.x*Mathf.Sin(angle*Mathf.Deg2Rad)
		);
		return newVec;
	}
	
	//--------------------- КОНЕЦ ВЕКТОРОВ -----------------------
	
	public static int RandomSign() {
		int num = 1;
		
		// A Random.value of exactly 0.5 or more gives +1.
		if(Random.value >= 0.5f)
			num = 1;
		else
			num = -1;
		
		return num;
	} 
	
	public static bool POverlap(Vector2 point, Rect rect) {
		bool f = false;
		
		// Edges count as inside, so a point on xMin or yMax overlaps.
		if(
			!(point.x < rect.xMin) && 
			!(point.x > rect.xMax) && 
			!(point.y < rect.yMin) && 
			!(point.y > rect.yMax)
		) 
		{ 
			f = true;
		}
		
		return f;
	}
	
	public static void ChangeLayer(Transform root, int layer) {
		root.gameObject.layer = layer;
		
		// Each descendant gets the layer in the loop and again as the root of the recursive call.
		foreach(Transform t in root) {
			t.gameObject.layer = layer;
			ChangeLayer(t, layer);
		}
	}
	
}
