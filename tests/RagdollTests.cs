/*
 * Builds fighters from the shared prefab and checks the ragdoll helpers after simulated frames.
 * The helpers cover the center point and its horizontal range, collisions ignored within one
 * fighter, the back-limb tag toggle, the joint on a capsule, and sorting order. Part looks up
 * children of Player1 by path.
 */
using UnityEngine;
using Xunit;

public class RagdollTests : EngineTest {
	// A fighter whose root is at (2, 0), with its parts as the prefab places them.
	static GameObject Fighter(string name = "Player1", float x = 2) {
		GameObject f = null;
		Host.Load(() => f = Scenes.Fighter(Scenes.FighterPrefab(), name, "Player", new Vector2(x, 0)));
		return f;
	}

	static Transform Part(string name) => GameObject.Find("Player1/" + name).transform;

	[Fact]
	public void CenterIsThePartsAverageAndTheRangeSpansTheirSprites() {
		Fighter();
		// With LArm at (-1.2, 0.6), the minimum is root x 2 plus -1.2, less a half sprite of 0.25,
		// i.e. 0.55. The maximum is 2 + 0.6 + 0.25 = 2.85.
		Part("LArm").localPosition = new Vector3(-1.2f, 0.6f);
		Steps(1);
		Vector3 center = Part("Center").localPosition;
		Assert.Equal(-0.1f, center.x, 4);
		Assert.Equal(1 / 3f, center.y, 4);
		CenterPoint point = Part("Center").GetComponent<CenterPoint>();
		Assert.Equal(2 - 1.2f - 0.25f, point.minPoint, 4);
		Assert.Equal(2 + 0.6f + 0.25f, point.maxPoint, 4);
	}

	[Fact]
	public void PartsOfOneFighterIgnoreEachOtherButNotAnotherFighter() {
		GameObject other = Fighter("Bot1", -2), f = Fighter();
		f.AddComponent<IgnoreCollisions>();
		Collider2D[] own = f.transform.GetComponentsInChildren<Collider2D>();
		// The prefab has six colliders. Every pair, including each collider with itself, must be
		// ignored.
		Assert.Equal(6, own.Length);
		foreach (Collider2D a in own)
			foreach (Collider2D b in own) Assert.True(Physics2D.GetIgnoreCollision(a, b));
		// A collider of the other fighter still collides, so the ignoring stays inside one
		// hierarchy.
		Assert.False(Physics2D.GetIgnoreCollision(own[0], other.transform.GetComponentsInChildren<Collider2D>()[0]));
	}

	[Fact]
	public void BackLimbIsDisabledWhileOnItsPairAndSoIsItsHammer() {
		Fighter();
		Transform l = Part("LLeg"), r = Part("RLeg");
		foreach (Transform leg in new[] { l, r }) {
			Transform hammer = new GameObject("Hammer").transform;
			hammer.parent = leg;
			hammer.localPosition = new Vector3(0, -0.5f);
		}
		l.gameObject.tag = "Limb";
		l.gameObject.AddComponent<UpdateBackLimb>().limbPair = r;
		// Putting LLeg on RLeg's position makes it lie on its pair, so both the leg and its hammer
		// get tagged ColliderDisabled.
		l.localPosition = r.localPosition;
		Steps(1);
		Assert.Equal(new[] { "ColliderDisabled", "ColliderDisabled" }, new[] { l.tag, l.GetChild(0).tag });
		// Moving only RLeg's hammer away re-enables LLeg's hammer while the leg itself stays
		// disabled.
		r.GetChild(0).localPosition = new Vector3(0, 1);
		Steps(1);
		Assert.Equal(new[] { "ColliderDisabled", "Limb" }, new[] { l.tag, l.GetChild(0).tag });
		// A 90-degree turn of LLeg is enough for it to be tagged Limb again.
		l.localEulerAngles = new Vector3(0, 0, 90);
		Steps(1);
		Assert.Equal("Limb", l.tag);
	}

	[Fact]
	public void JointSitsAtTheCentreOfTheCapsulesTopCap() {
		Fighter();
		Part("Body").GetComponent<SpriteRenderer>().sprite = new Sprite(new Vector2(1, 4));
		Transform joint = new GameObject("Joint").transform;
		joint.parent = Part("Body");
		joint.localPosition = new Vector3(0.3f, 0);
		joint.gameObject.AddComponent<SetJointPosition>();
		Steps(1);
		// A 1 by 4 sprite gives a top cap of radius 0.5. Its centre is at half height 2 minus 0.5,
		// i.e. y 1.5, and x is moved from 0.3 to 0.
		Assert.Equal(0, joint.localPosition.x);
		Assert.Equal(1.5f, joint.localPosition.y);
	}

	[Fact]
	public void SortingOrderFollowsLayerID() {
		Fighter();
		SpriteRenderer head = Part("Head").GetComponent<SpriteRenderer>();
		MeshSorting sorting = head.gameObject.AddComponent<MeshSorting>();
		head.sortingOrder = 5;
		Steps(1);
		Assert.Equal(5, head.sortingOrder); // layerID 0 is never written
		sorting.layerID = 2;
		Steps(1);
		Assert.Equal(2, head.sortingOrder);
	}
}
