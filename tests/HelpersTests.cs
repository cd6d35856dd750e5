/*
 * Checks the Sys helpers and the Data2 component against the engine host. One test fills Data2's
 * inspector textures by reflection and expects each matching static to hold the same object after
 * one frame. One saves preferences and reads them back after Host.Reset. One covers vector
 * rotation, point-in-rect, random signs and recursive layer changes.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class HelpersTests : EngineTest {
	[Fact]
	public void Data2CopiesEachInspectorTextureIntoItsStatic() {
		Data2 data = null;
		Host.Load(() => {
			data = new GameObject("Data2").AddComponent<Data2>();
			int i = 1;
			// DeclaredOnly keeps inherited instance fields out, so only Data2's own inspector
			// fields get a texture.
			foreach (FieldInfo f in typeof(Data2).GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly)) f.SetValue(data, new Texture(i++, 1));
		});
		Steps(1);
		foreach (FieldInfo s in typeof(Data2).GetFields(BindingFlags.Public | BindingFlags.Static)) {
			// texLayout pairs with textureLayout, btnArcade with texBtnArcade.
			string pair = s.Name.StartsWith("tex") ? "texture" + s.Name.Substring(3) : "texB" + s.Name.Substring(1);
			Assert.Same(typeof(Data2).GetField(pair).GetValue(data), s.GetValue(null));
		}
	}

	[Fact]
	public void PreferencesRoundTripAcrossALaunch() {
		Sys.SaveBool("b", true); Sys.SaveBool("f", false); Sys.SaveInt("n", -1);
		Sys.SaveInt("i", 42); Sys.SaveFloat("x", 2.5f); Sys.SaveVector2("v", new Vector2(123.7f, -4));
		Host.Reset();
		Assert.True(Sys.LoadBool("b"));
		// An int saved as -1 and a key never saved both read back as false, so only a saved true
		// loads as true.
		Assert.False(Sys.LoadBool("f") || Sys.LoadBool("n") || Sys.LoadBool("missing"));
		Assert.Equal((42, 2.5f), (Sys.LoadInt("i"), Sys.LoadFloat("x")));
		// 123.7 comes back as 123, so saved vector components lose their fraction.
		Assert.Equal(new Vector2(123, -4), Sys.LoadVector2("v"));
	}

	[Fact]
	public void MathsHelpers() {
		Assert.Equal(new Vector2(0, 1), Sys.RotateVector2(new Vector2(1, 0), 90));
		Assert.Equal(new Vector2(-1, 0), Sys.RotateVector2(new Vector2(0, 1), 90));
		Rect r = new Rect(0, 0, 10, 10);
		// Both corners (0,0) and (10,10) count as inside, and points 0.1 past an edge do not,
		// giving "TTFF".
		Assert.Equal("TTFF", string.Concat(new[] { new Vector2(0, 0), new Vector2(10, 10), new Vector2(10.1f, 5), new Vector2(5, -0.1f) }.Select(p => Sys.POverlap(p, r) ? "T" : "F")));
		int[] signs = Enumerable.Range(0, 200).Select(i => Sys.RandomSign()).ToArray();
		// With 200 draws, both signs turn up in practice.
		Assert.True(signs.All(s => s == 1 || s == -1) && signs.Contains(1) && signs.Contains(-1));
		GameObject root = new GameObject("Root"), child = new GameObject("Child"), leaf = new GameObject("Leaf");
		child.transform.parent = root.transform;
		leaf.transform.parent = child.transform;
		// Only the root is passed, yet the grandchild changes too, so the layer change walks the
		// whole hierarchy.
		Sys.ChangeLayer(root.transform, 13);
		Assert.True(new[] { root, child, leaf }.All(g => g.layer == 13));
	}
}
