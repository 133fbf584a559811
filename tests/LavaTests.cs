/*
 * Tests for the lava scene: the Visualizer with its trailing followers, the tentacles built by
 * Tentacle as chains of nested segments each holding a triangle mesh, Scene03Manager placing and
 * retiring tentacles, and the noise textures on Lava and SeaNoise materials. Frames are stepped
 * with Run, and the checks read mesh vertices and colours, transforms, and texture pixels.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class LavaTests : Scene {
	[Fact]
	public void VisualizerFollowersTrailTheBlendedSpiralPoints() {
		GameObject a = Wake(Make("A")), b = Wake(Make("B", new Vector3(10, 0, 0)));
		Spiral first = a.AddComponent<Spiral>(), second = b.AddComponent<Spiral>();
		GameObject go = Make("Visualizer");
		MeshFilter filter = go.AddComponent<MeshFilter>();
		Gradient gradient = new Gradient();
		gradient.SetKeys(new[] { new GradientColorKey(new Color(1, 0, 0), 0), new GradientColorKey(new Color(0, 0, 1), 1) }, new[] { new GradientAlphaKey(1, 0) });
		// Blending the two spirals halfway puts the head between them, so with spirals at x 0 and
		// 10 it lands at x 5.
		Add<Visualizer>(go, "states", new LavaParticleBase[] { first, second }, "stateBlender", 0.5f, "FOLLOWERS", 2, "gradient", gradient);
		Wake(go);
		Run(1);
		Near(new Vector3(5, 0, 1), filter.sharedMesh.vertices[0]);
		// Vertex 8 belongs to the second follower, which starts on the head.
		Near(new Vector3(5, 0, 1), filter.sharedMesh.vertices[8]);
		b.transform.position = new Vector3(20, 0, 0);
		Run(1);
		Near(new Vector3(10, 0, 1), filter.sharedMesh.vertices[0]);
		// After the second spiral moves to x 20, the head jumps to x 10 at once while the follower
		// still lags at x 5.
		Near(new Vector3(5, 0, 1), filter.sharedMesh.vertices[8]);
		Run(1);
		float follower = filter.sharedMesh.vertices[8].x;
		// One frame later the follower has moved part of the way toward the head but not all of
		// it.
		Assert.InRange(follower, 5.1f, 9.9f);
		Assert.Equal(42 * 2 * 8, filter.sharedMesh.vertexCount);
		Assert.Equal(new Color(0, 0, 1), filter.sharedMesh.colors[8]);
	}

	static GameObject Tentacle<T>(int segments, params object[] fields) where T : LavaTentacle {
		GameObject root = Make("Tentacle");
		Transform parent = root.transform;
		for (int i = 0; i < segments; i++) {
			GameObject segment = Make("Segment", parent);
			segment.SetActive(true);
			// Each segment is active and parented to the one before it, so the segments form a
			// single chain below the root.
			segment.AddComponent<MeshFilter>().sharedMesh = Triangle();
			parent = segment.transform;
		}
		Add<T>(root, fields);
		return root;
	}

	[Fact]
	public void LavaTentaclePulsesItsColourAlongTheSegments() {
		GameObject tentacle = Wake(Tentacle<LavaTentacle>(4, "color", new Vector4(1, 0.5f, 0, 1), "pulse", 0.5f, "bendSpeed", 1000f));
		Run(1);
		MeshFilter[] segments = tentacle.GetComponentsInChildren<MeshFilter>();
		// The third segment carries the full colour, while the second has gone below zero red.
		Assert.Equal(new Color(1, 0.5f, 0, 1), segments[2].sharedMesh.colors[0]);
		Assert.True(segments[1].sharedMesh.colors[0].r < 0);
	}

	[Fact]
	public void GrabbingTentacleRisesBendsAndTakesTheColourOfNearTargets() {
		Clock();
		GameObject target = Make("Target", new Vector3(2, 0, 0));
		target.AddComponent<Light>().color = new Color(0, 0, 1);
		target.AddComponent<GrabTarget>();
		Wake(target);
		GameObject far = Make("Far", new Vector3(20, 0, 0));
		far.AddComponent<Light>().color = new Color(1, 0, 0);
		far.AddComponent<GrabTarget>();
		Wake(far);
		GameObject tentacle = Tentacle<GrabbingTentacle>(2, "bendSpeed", 1000f, "offset", Vector3.zero);
		tentacle.transform.position = new Vector3(0, -5, 0);
		Wake(tentacle);
		Run(60);
		// The tentacle starts 5 under the floor and rises 2 in sixty frames.
		Near(new Vector3(0, -3, 0), tentacle.transform.position);
		Run(120);
		// Rising stops at y 0.
		Assert.Equal(0, tentacle.transform.position.y, 3);
		Color color = tentacle.GetComponentInChildren<MeshFilter>().sharedMesh.colors[0];
		// Only the blue target at distance 2 is in reach, so no red from the far light is mixed
		// in.
		Assert.True(color.b != 0 && color.r == 0 && color.g == 0);
		Assert.True(tentacle.transform.right.y < 0, "bends toward the target");
	}

	[Fact]
	public void GrabbingTentacleWithNoTargetInReachStaysBlackAndStraight() {
		GameObject far = Make("Far", new Vector3(9, 0, 0));
		far.AddComponent<Light>();
		far.AddComponent<GrabTarget>();
		Wake(far);
		GameObject tentacle = Wake(Tentacle<GrabbingTentacle>(2, "offset", Vector3.zero));
		Run(10);
		Color color = tentacle.GetComponentInChildren<MeshFilter>().sharedMesh.colors[0];
		// The only target is 9 away, out of reach, so the tentacle stays black and does not bend.
		Assert.Equal(0, color.r + color.g + color.b);
		Assert.Equal(Quaternion.identity, tentacle.transform.localRotation);
	}

	[Fact]
	public void Scene03ManagerPlacesEnablesAndDestroysTentacles() {
		GameObject prefab = Make("Prefab");
		GameObject ground = Make("Ground");
		ground.transform.localScale = new Vector3(10, 1, 10);
		ground.AddComponent<Collider>();
		Scene03Manager manager = Add<Scene03Manager>(ground, "prefab", prefab, "tentacleCount", 5, "enablespeed", 60f, "disablespeed", 120f);
		Wake(ground);
		GameObject[] tentacles = (GameObject[])Get(manager, "tentacles");
		Assert.All(tentacles, t => Assert.False(t.activeSelf));
		// The ground's scale of 10 bounds the x range of the placements, and their height sits 0.5
		// above the floor.
		Assert.All(tentacles, t => Near(0.5f + GrabbingTentacle.y, t.transform.position.y));
		Assert.All(tentacles, t => Assert.InRange(t.transform.position.x, -2.5f, 2.5f));
		Run(1);
		Assert.Null(ground.GetComponent<Collider>());
		manager.state = 1;
		Run(3);
		// With enablespeed 60, three frames enable three tentacles and two more frames enable the
		// rest.
		Assert.Equal(3, tentacles.Count(t => t.activeSelf));
		Run(2);
		Assert.All(tentacles, t => Assert.True(t.activeSelf));
		manager.state = 2;
		Run(3);
		// disablespeed 120 destroys all five tentacles in three frames. The manager then moves to
		// state 3 and removes itself one frame later.
		Assert.All(tentacles, t => Assert.True(t == null));
		Assert.Equal(3f, manager.state);
		Run(1);
		Assert.Null(ground.GetComponent<Scene03Manager>());
	}

	[Fact]
	public void LavaKeepsItsStillNoiseTextureOnTheMaterial() {
		Clock();
		Material material = new Material(new Shader());
		GameObject go = Make("Lava");
		Add<Lava>(go, "mtl", material);
		Wake(go);
		Texture2D noise = (Texture2D)material.mainTexture;
		Assert.Equal(FilterMode.Trilinear, noise.filterMode);
		Assert.Equal(3, noise.anisoLevel);
		Assert.True(noise.pixels.Distinct().Count() > 100);
		Color[] before = noise.pixels;
		material.mainTexture = new Texture2D(2, 2);
		Run(30);
		// The generated texture is put back when something else replaces it, and its pixels stay
		// the same.
		Assert.Same(noise, material.mainTexture);
		Assert.Equal(before, noise.pixels);
	}

	[Fact]
	public void SeaNoiseMovesWithTheClock() {
		Clock();
		Material material = new Material(new Shader());
		GameObject go = Make("Sea");
		go.AddComponent<Renderer>().sharedMaterial = material;
		go.AddComponent<SeaNoise>();
		Wake(go);
		Texture2D noise = (Texture2D)material.mainTexture;
		Color[] before = noise.pixels;
		Run(30);
		Assert.NotEqual(before, noise.pixels);
	}
}
