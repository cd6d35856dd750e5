// Stand-in for the game engine (Unity): screen, input, GUI, camera, renderers, audio, saved preferences,
// scenes and the phone's services. There is no renderer and no sound output: what a phone would show
// is printed as one line. Not the engine's code; only what the scripts call.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine {
	public static class Screen {
		public static int width = 720, height = 1280;
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
	public enum KeyCode { Escape }

	public struct Touch {
		public int fingerId;
		public Vector2 position;
		public TouchPhase phase;
	}

	/// <summary>The device's input. The host sets the touches, the mouse and the keys for each frame.</summary>
	public static class Input {
		public static Touch[] touches = new Touch[0];
		public static Vector3 mousePosition;
		static bool[] held = new bool[3], wasHeld = new bool[3];
		static HashSet<KeyCode> keysDown = new HashSet<KeyCode>();

		public static void SetMouseButton(int button, bool down) => held[button] = down;
		public static void PressKey(KeyCode key) => keysDown.Add(key);
		public static bool GetMouseButton(int button) => held[button];
		public static bool GetMouseButtonDown(int button) => held[button] && !wasHeld[button];
		public static bool GetMouseButtonUp(int button) => !held[button] && wasHeld[button];
		public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);

		internal static void EndFrame() { held.CopyTo(wasHeld, 0); keysDown.Clear(); }
		internal static void Reset() { touches = new Touch[0]; mousePosition = Vector3.zero; held = new bool[3]; wasHeld = new bool[3]; keysDown.Clear(); }
	}

	public enum ScaleMode { StretchToFill, ScaleToFit }

	public static class GUI {
		public static Matrix4x4 matrix = Matrix4x4.identity;
		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode = ScaleMode.StretchToFill) { }
		/// <summary>True when a click is released inside the rect.</summary>
		public static bool Button(Rect position, string text) {
			Vector2 p = GUIUtility.ScreenToGUIPoint(new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y));
			return Input.GetMouseButtonUp(0) && p.x >= position.xMin && p.x <= position.xMax && p.y >= position.yMin && p.y <= position.yMax;
		}
	}

	public static class GUIUtility {
		public static void RotateAroundPivot(float angle, Vector2 pivot) =>
			GUI.matrix = Matrix4x4.Translate(pivot) * Matrix4x4.Rotate(angle) * Matrix4x4.Translate(-pivot) * GUI.matrix;
		public static Vector2 ScreenToGUIPoint(Vector2 screenPoint) => GUI.matrix.inverse.MultiplyPoint3x4(screenPoint);
	}

	/// <summary>A blank placeholder image.</summary>
	public class Texture : Object {
		public int width, height;
		public Texture(int width, int height) { this.width = width; this.height = height; }
	}

	/// <summary>A blank placeholder sprite: only its bounds.</summary>
	public class Sprite : Object {
		public Bounds bounds;
		public Sprite(Vector2 size) { bounds = new Bounds(Vector3.zero, size); }
	}

	public class Renderer : Component {
		public int sortingOrder;
		public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
	}

	public class SpriteRenderer : Renderer {
		public Sprite sprite;
		public Color color = Color.white;
		public override Bounds bounds => sprite == null ? base.bounds
			: new Bounds(transform.position + Vector3.Scale(sprite.bounds.center, transform.lossyScale), Vector3.Scale(sprite.bounds.size, transform.lossyScale));
	}

	public class GUIText : Behaviour {
		public string text;
	}

	public class Camera : Behaviour {
		public float orthographicSize = 5;
		public static Camera main => Host.objects.Where(go => !go.asset && !go.marked && go.activeInHierarchy)
			.SelectMany(go => go.components.OfType<Camera>()).FirstOrDefault(c => c.enabled && !c.destroyed);
		public Vector3 ScreenToWorldPoint(Vector3 p) {
			float unit = 2 * orthographicSize / Screen.height;
			Vector3 c = transform.position;
			return new Vector3(c.x + (p.x - Screen.width / 2f) * unit, c.y + (p.y - Screen.height / 2f) * unit, c.z + p.z);
		}
	}

	/// <summary>A blank placeholder sound: only its length in seconds.</summary>
	public class AudioClip : Object {
		public float length;
		public AudioClip(float length) { this.length = length; }
	}

	/// <summary>Plays nothing aloud: it keeps the clip, volume and pitch, and plays for the clip's length.</summary>
	public class AudioSource : Behaviour {
		public AudioClip clip;
		public float volume = 1, pitch = 1;
		bool playing;
		double start;
		public bool isPlaying => playing && clip != null && Time.realtimeSinceStartup < start + clip.length;
		public void Play() => PlayDelayed(0);
		public void PlayDelayed(float delay) { playing = true; start = Time.realtimeSinceStartup + delay; }
		public void Stop() => playing = false;
	}

	public static class AudioListener {
		public static float volume = 1;
	}

	/// <summary>Keeps its values in a plain text file, so that they last between runs.</summary>
	public static class PlayerPrefs {
		static Dictionary<string, string> values = new Dictionary<string, string>();
		static string Path => Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") ?? "playerprefs.txt";

		internal static void Load() {
			values.Clear();
			if (File.Exists(Path))
				foreach (string line in File.ReadAllLines(Path)) {
					int tab = line.IndexOf('\t');
					if (tab > 0) values[line.Substring(0, tab)] = line.Substring(tab + 1);
				}
		}
		static void Set(string key, string value) {
			values[key] = value;
			File.WriteAllLines(Path, values.Select(p => p.Key + "\t" + p.Value));
		}
		public static bool HasKey(string key) => values.ContainsKey(key);
		public static void SetInt(string key, int value) => Set(key, value.ToString(CultureInfo.InvariantCulture));
		public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out string v) && int.TryParse(v, NumberStyles.Integer, CultureInfo.InvariantCulture, out int i) ? i : defaultValue;
		public static void SetFloat(string key, float value) => Set(key, value.ToString("R", CultureInfo.InvariantCulture));
		public static float GetFloat(string key, float defaultValue = 0) => values.TryGetValue(key, out string v) && float.TryParse(v, NumberStyles.Float, CultureInfo.InvariantCulture, out float f) ? f : defaultValue;
		public static void DeleteAll() { values.Clear(); File.Delete(Path); }
	}

	public enum SystemLanguage { English, Russian }

	public static class Application {
		public static SystemLanguage systemLanguage => CultureInfo.CurrentCulture.TwoLetterISOLanguageName == "ru" ? SystemLanguage.Russian : SystemLanguage.English;
		public static void OpenURL(string url) => Console.WriteLine("[phone] opens " + url);
		public static void Quit() => Console.WriteLine("[phone] the game quits");
	}

	public static class Handheld {
		public static void Vibrate() => Console.WriteLine("[phone] vibrates");
	}
}

namespace UnityEngine.SceneManagement {
	public static class SceneManager {
		/// <summary>Loads at the end of the frame: what DontDestroyOnLoad did not keep goes, then the host builds the scene.</summary>
		public static void LoadScene(int sceneBuildIndex) => Host.RequestScene(sceneBuildIndex);
	}
}

namespace UnityEngine.UI {
	public class Image : Behaviour {
		public Sprite sprite;
	}

	public class Text : Behaviour {
		public string text;
	}

	public class Button : Behaviour {
		public bool interactable = true;
	}
}
