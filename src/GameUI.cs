using UnityEngine;

public class GameUI {
	static string pressed;
	
	// A click: the press began on this button and the release ends on it.
	public static bool Button(Rect rect, string name, Texture texture) {
		GUI.DrawTexture(rect, texture);
		bool over = Sys.POverlap(GUIPoint(Input.mousePosition), rect);
		if (Input.GetMouseButtonDown(0) && over)
			pressed = name;
		if (Input.GetMouseButtonUp(0) && pressed == name) {
			pressed = null;
			return over;
		}
		return false;
	}
	
	// True while a touch, or the held mouse, is on the button.
	public static bool ControllerButton(Rect rect, Texture texture) {
		GUI.DrawTexture(rect, texture);
		foreach (Touch touch in Input.touches)
			if (touch.phase != TouchPhase.Ended && touch.phase != TouchPhase.Canceled && Sys.POverlap(GUIPoint(touch.position), rect))
				return true;
		return Input.GetMouseButton(0) && Sys.POverlap(GUIPoint(Input.mousePosition), rect);
	}
	
	static Vector2 GUIPoint(Vector2 screenPos) {
		return GUIUtility.ScreenToGUIPoint(new Vector2(screenPos.x, Screen.height - screenPos.y));
	}
}
