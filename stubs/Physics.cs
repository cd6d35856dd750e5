// Stand-in for the game engine (Unity): 2D bodies, box colliders, queries and the physics step.
// Mass is 1, there is no gravity, and colliders are boxes. Not the engine's code; only what the scripts call.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public enum ForceMode2D { Force, Impulse }

	public class Rigidbody2D : Component {
		public Vector2 velocity;
		public float drag;
		public float angularVelocity;
		public bool isKinematic;
		internal Vector2 force;
		public Vector2 position { get => transform.position; set => transform.position = new Vector3(value.x, value.y, transform.position.z); }
		public void AddForce(Vector2 f, ForceMode2D mode = ForceMode2D.Force) {
			if (isKinematic) return;
			if (mode == ForceMode2D.Impulse) velocity += f;
			else force += f;
		}
	}

	/// <summary>A box of <c>size</c> times the object's scale, around its position.</summary>
	public class Collider2D : Behaviour {
		public Vector2 size = new Vector2(1, 1);
		public bool isTrigger;
		internal Vector2 Min => (Vector2)transform.position - Half;
		internal Vector2 Max => (Vector2)transform.position + Half;
		/// <summary>
		/// Boxes here stay axis-aligned and ignore the object's rotation, unlike Unity, whose box
		/// colliders turn with the transform.
		/// </summary>
		Vector2 Half { get { Vector3 s = transform.lossyScale; return new Vector2(Mathf.Abs(size.x * s.x), Mathf.Abs(size.y * s.y)) / 2; } }
	}

	public class Collision2D {
		public Collider2D collider;
	}

	public struct RaycastHit2D {
		public Collider2D collider;
		public Vector2 point;
		public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
	}

	public struct JointSpring {
		public float spring, damper;
	}

	public class HingeJoint : Component {
		public JointSpring spring;
		public bool useSpring;
	}

	public static class Physics2D {
		static HashSet<(int, int)> ignoredLayers = new HashSet<(int, int)>();
		static HashSet<(Collider2D, Collider2D)> ignoredPairs = new HashSet<(Collider2D, Collider2D)>();

		internal static void Reset() { ignoredLayers.Clear(); ignoredPairs.Clear(); }

		/// <summary>
		/// A layerMask of −1 lets every query here see every layer, including Ignore Raycast, which
		/// the default mask of Unity's Physics2D queries leaves out.
		/// </summary>
		static IEnumerable<Collider2D> Colliders(int layerMask) =>
			Host.objects.Where(go => !go.asset && !go.marked && go.activeInHierarchy && (layerMask & (1 << go.layer)) != 0)
				.SelectMany(go => go.components.OfType<Collider2D>()).Where(c => c.enabled && !c.destroyed);

		/// <summary>
		/// The step only applies forces, drag and velocity: unlike Unity it finds no contacts
		/// between colliders, so bodies pass through each other and the step raises no collision or
		/// trigger messages.
		/// </summary>
		internal static void Simulate(float dt) {
			foreach (Rigidbody2D body in Host.objects.Where(go => !go.asset && go.activeInHierarchy).SelectMany(go => go.components.OfType<Rigidbody2D>()).ToList()) {
				if (!body.isKinematic) body.velocity = (body.velocity + body.force * dt) * (1 / (1 + dt * body.drag));
				body.force = Vector2.zero;
				body.position = body.position + body.velocity * dt;
			}
		}

		/// <summary>The first box that the segment from start to end crosses, nearest the start.</summary>
		public static RaycastHit2D Linecast(Vector2 start, Vector2 end, int layerMask = -1) {
			RaycastHit2D best = new RaycastHit2D();
			float bestT = float.MaxValue;
			Vector2 d = end - start;
			foreach (Collider2D c in Colliders(layerMask)) {
				Vector2 min = c.Min, max = c.Max;
				float t0 = 0, t1 = 1;
				if (!Clip(start.x, d.x, min.x, max.x, ref t0, ref t1) || !Clip(start.y, d.y, min.y, max.y, ref t0, ref t1)) continue;
				if (t0 < bestT) { bestT = t0; best = new RaycastHit2D { collider = c, point = start + d * t0 }; }
			}
			return best;
		}

		static bool Clip(float p, float d, float min, float max, ref float t0, ref float t1) {
			if (d == 0) return p >= min && p <= max;
			float a = (min - p) / d, b = (max - p) / d;
			if (a > b) { float s = a; a = b; b = s; }
			t0 = Mathf.Max(t0, a); t1 = Mathf.Min(t1, b);
			return t0 <= t1;
		}

		public static Collider2D OverlapPoint(Vector2 point, int layerMask = -1) => OverlapArea(point, point, layerMask);

		public static Collider2D OverlapArea(Vector2 a, Vector2 b, int layerMask = -1) =>
			Colliders(layerMask).FirstOrDefault(c => c.Min.x <= Mathf.Max(a.x, b.x) && c.Max.x >= Mathf.Min(a.x, b.x) && c.Min.y <= Mathf.Max(a.y, b.y) && c.Max.y >= Mathf.Min(a.y, b.y));

		public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask = -1) =>
			Colliders(layerMask).Where(c => {
				Vector2 nearest = new Vector2(Mathf.Max(c.Min.x, Mathf.Min(point.x, c.Max.x)), Mathf.Max(c.Min.y, Mathf.Min(point.y, c.Max.y)));
				return Vector2.Distance(nearest, point) <= radius;
			}).ToArray();

		public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask = -1) => OverlapCircleAll(point, radius, layerMask).FirstOrDefault();

		public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true) {
			if (ignore) { ignoredLayers.Add((layer1, layer2)); ignoredLayers.Add((layer2, layer1)); }
			else { ignoredLayers.Remove((layer1, layer2)); ignoredLayers.Remove((layer2, layer1)); }
		}
		public static bool GetIgnoreLayerCollision(int layer1, int layer2) => ignoredLayers.Contains((layer1, layer2));

		public static void IgnoreCollision(Collider2D a, Collider2D b, bool ignore = true) {
			if (ignore) { ignoredPairs.Add((a, b)); ignoredPairs.Add((b, a)); }
			else { ignoredPairs.Remove((a, b)); ignoredPairs.Remove((b, a)); }
		}
		public static bool GetIgnoreCollision(Collider2D a, Collider2D b) => ignoredPairs.Contains((a, b));
	}
}
