// The engine's part: it builds in code what the scene files and prefabs would hold.
using System.Reflection;
using UnityEngine;

/// <summary>
/// Scenes stands in for the scene files and prefabs, building each scene in code.
/// </summary>
public static class Scenes {
	/// <summary>
	/// Program sets this as Host.BuildScene, so the host calls it with the index given to
	/// SceneManager.LoadScene. Index 0 builds the menu, and every other index, such as the level
	/// number MainMenu loads, builds the same arena.
	/// </summary>
	public static void Build(int index) {
		if (index == 0) Menu();
		else Arena();
	}

	/// <summary>
	/// When built through Host.Load, every component added here wakes only after the whole scene
	/// exists. Data.Awake then sets Globals.data before any Start or OnGUI runs.
	/// </summary>
	public static void Menu() {
		GameObject helper = new GameObject("Helper");
		helper.AddComponent<LoadParameters>();
		new GameObject("RateCounter").AddComponent<RateInit>();
		GameObject controller = new GameObject("GameController");
		controller.AddComponent<FirstStart>();
		controller.AddComponent<Settings>();
		// Blank fills Data's textures at once, before any script draws with them.
		Blank(controller.AddComponent<Data>());
		controller.AddComponent<MainMenu>();
	}

	public static void Arena() {
		GameObject controller = new GameObject("GameController");
		controller.AddComponent<Effects>();
		Data data = controller.AddComponent<Data>();
		Blank(data);
		// The prefab is built once for each arena load and kept in Data.stickman. Both fighters
		// below are clones of it.
		data.stickman = FighterPrefab();
		controller.AddComponent<Settings>();
		controller.AddComponent<ControlsUI>();
		GameObject cam = new GameObject("Main Camera");
		cam.transform.position = new Vector3(0, 0, -10);
		cam.AddComponent<Camera>();
		cam.AddComponent<UpdateCamera>();
		Fighter(data.stickman, "Player1", "Player", new Vector2(-4, 0));
		// Only Bot1 gets an AI. Player1 is moved by the joystick.
		Fighter(data.stickman, "Bot1", "Bot", new Vector2(4, 0)).AddComponent<AI>();
		GameObject wall = new GameObject("Wall");
		wall.transform.position = new Vector3(0, 5, 0);
		// The wall is a 4 by 1 collider centred at (0, 5), with the two waypoints above it at (-3,
		// 7) and (3, 7).
		wall.AddComponent<Collider2D>().size = new Vector2(4, 1);
		foreach (float x in new[] { -3f, 3f }) {
			GameObject point = new GameObject("Waypoint");
			point.transform.position = new Vector3(x, 7, 0);
			point.AddComponent<Waypoint>();
		}
	}

	/// <summary>The inspector's textures: blank placeholders.</summary>
	public static void Blank(Data data) {
		// Reflection walks Data's public fields. Each Texture field gets its own blank 256 by 128
		// texture, while GameObject fields such as stickman are left alone.
		foreach (FieldInfo f in typeof(Data).GetFields())
			if (f.FieldType == typeof(Texture)) f.SetValue(data, new Texture(256, 128));
	}

	public static GameObject Fighter(GameObject prefab, string name, string type, Vector2 position) {
		GameObject fighter = (GameObject)Object.Instantiate(prefab, position, Quaternion.identity);
		// The name is set before the clone wakes, because the host delays Awake until the scene is
		// built. Stickman.Awake then finds "Player1" and records Globals.player1.
		fighter.name = name;
		fighter.GetComponent<Stickman>().type = type;
		return fighter;
	}

	/// <summary>The fighter prefab: a root with six parts on layer 8, each with a body and a box, and a center.</summary>
	public static GameObject FighterPrefab() {
		// Every GameObject made inside this lambda is an asset: it gets no messages and Find skips
		// it until Fighter clones it.
		return Host.Prefab(() => {
			GameObject root = new GameObject("Stickman");
			Stickman stickman = root.AddComponent<Stickman>();
			root.AddComponent<StickmanColor>();
			stickman.root = root.transform;
			stickman.life = 1;
			Transform[] parts = new Transform[6];
			string[] names = { "Head", "Body", "LArm", "RArm", "LLeg", "RLeg" };
			// These are local offsets from the root in the order of names: the head 1.5 up, arms
			// ±0.6 sideways and legs ±0.3 sideways at -0.6.
			Vector2[] places = { new Vector2(0, 1.5f), new Vector2(0, 0.5f), new Vector2(-0.6f, 0.6f), new Vector2(0.6f, 0.6f), new Vector2(-0.3f, -0.6f), new Vector2(0.3f, -0.6f) };
			for (int i = 0; i < 6; i++) {
				GameObject part = new GameObject(names[i]);
				part.transform.parent = root.transform;
				part.transform.localPosition = places[i];
				part.AddComponent<SpriteRenderer>().sprite = new Sprite(new Vector2(0.5f, 0.5f));
				part.AddComponent<Rigidbody2D>().drag = 5;
				part.AddComponent<Collider2D>().size = new Vector2(0.5f, 0.5f);
				parts[i] = part.transform;
			}
			stickman.head = parts[0].gameObject;
			GameObject center = new GameObject("Center");
			center.transform.parent = root.transform;
			stickman.center = center.transform;
			// CenterPoint receives the six parts in the same order as names.
			CenterPoint centerPoint = center.AddComponent<CenterPoint>();
			centerPoint.head = parts[0]; centerPoint.body = parts[1];
			centerPoint.lArm = parts[2]; centerPoint.rArm = parts[3];
			centerPoint.lLeg = parts[4]; centerPoint.rLeg = parts[5];
			Sys.ChangeLayer(root.transform, 8);
			return root;
		});
	}
}
