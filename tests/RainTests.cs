/*
 * Tests for the rain effects: the seeded streak texture, the heightmap cameras that shoot rays
 * into the ground and play pooled splashes, the shader variables taken from a heightmap camera,
 * and the measure-based switch-off. RainCamera sets up the shared floor, splash prefab and
 * overhead camera, and the tests read the private pools back through Get.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class RainTests : Scene {
	[Fact]
	public void RainTextureWritesSeededStreaksIntoTheMaterial() {
		Texture2D[] textures = new Texture2D[2];
		for (int i = 0; i < 2; i++) {
			Material material = new Material(new Shader());
			GameObject go = Make("Rain");
			Add<RainTexture>(go, "material", material, "density", 20, "seed", 7);
			Wake(go);
			textures[i] = (Texture2D)material.mainTexture;
		}
		Assert.Equal(512 * 256, textures[0].pixels.Length);
		Assert.InRange(textures[0].pixels.Count(p => p.r > 0), 200, 512 * 256 / 2);
		Assert.All(textures[0].pixels, p => Assert.InRange(p.r, 0, 1));
		// The same seed must give the same pixels on both builds.
		Assert.Equal(textures[0].pixels, textures[1].pixels);
	}

	// A floor whose top is at y 0.5, a splash prefab with a 1.2 s clip (playing, if asked), and a camera 10 above it looking down.
	static T RainCamera<T>(bool splashPlaying, params object[] fields) where T : Component {
		Wake(Make("Floor")).AddComponent<Collider>().transform.localScale = new Vector3(20, 1, 20);
		GameObject splash = Wake(Make("Splash"));
		splash.AddComponent<Animation>().clip = Host.Set(new AnimationClip(), "_length", 1.2f);
		if (splashPlaying) splash.animation.Play();
		GameObject go = Make("RainCamera", new Vector3(0, 10, 0));
		go.transform.rotation = Quaternion.Euler(90, 0, 0);
		go.AddComponent<Camera>().orthographicSize = 2;
		// Width and height of 8 give an 8 × 8 pool of rays.
		T rain = Add<T>(go, fields.Concat(new object[] { "width", 8, "height", 8, "splashesPerSecond", 3, "splashPrefab", splash }).ToArray());
		Wake(go);
		return rain;
	}

	[Fact]
	public void RainHeightmapShaderPlaysSplashesRoundRobinOnTheGround() {
		RainHeightmapShader rain = RainCamera<RainHeightmapShader>(false);
		Assert.Equal(64, ((Vector3[])Get(rain, "rayPool")).Length);
		Assert.NotNull(rain.camera.targetTexture);
		GameObject[] splashes = (GameObject[])Get(rain, "splashes");
		Assert.Equal(4, splashes.Length);
		// About one second at three splashes per second starts three of the four pooled splashes,
		// each on the floor top inside the orthographic half-size of 2.
		Run(61);
		Assert.Equal(3, splashes.Count(s => s.animation.playing != null));
		Assert.All(splashes.Take(3), s => Near(0.5f, s.transform.position.y));
		Assert.All(splashes.Take(3), s => Assert.InRange(s.transform.position.x, -2, 2));
		Run(40);
		// Later splashes reuse the pool round-robin, so every splash has played.
		Assert.All(splashes, s => Assert.NotNull(s.animation.playing));
	}

	[Fact]
	public void ForcedDepthRainShowsItsSplashesOnlyWhileEnabled() {
		Shader depth = new Shader();
		RainHeightmapShaderForceCustomDepth rain = RainCamera<RainHeightmapShaderForceCustomDepth>(true, "shader", depth, "replacementTag", "RenderType");
		Assert.Same(depth, rain.camera.replacementShader);
		Assert.Equal(CameraClearFlags.SolidColor, rain.camera.clearFlags);
		GameObject[] splashes = (GameObject[])Get(rain, "splashes");
		// Wake stops the prefab's playing animation on every copy but leaves the copies active.
		Assert.All(splashes, s => Assert.Null(s.animation.playing));
		Assert.All(splashes, s => Assert.True(s.activeSelf));
		Run(241);
		Assert.Equal(3, splashes.Count(s => s.animation.playing != null));
		rain.enabled = false;
		// Disabling the component hides its splashes, and destroying it destroys them.
		Assert.All(splashes, s => Assert.False(s.activeSelf));
		Object.Destroy(rain);
		Run(1);
		Assert.All(splashes, s => Assert.True(s == null));
	}

	[Fact]
	public void SetRainVariablesWritesTheHeightmapCameraAndAngles() {
		GameObject main = Wake(Make("Main"));
		main.AddComponent<Camera>();
		main.transform.rotation = Quaternion.Euler(0, 90, 0);
		GameObject source = Make("Heightmap", new Vector3(1, 2, 3));
		Camera heightmap = source.AddComponent<Camera>();
		heightmap.orthographicSize = 4;
		heightmap.farClipPlane = 50;
		heightmap.targetTexture = new RenderTexture(8, 8, 0);
		Material material = new Material(new Shader());
		GameObject go = Make("Rain");
		Add<SetRainVariables>(go, "material", material, "heightmapSource", heightmap, "rotateHeightmap", true, "rotationTimescale", 1f, "rotationAmount", 10f);
		Wake(go);
		// The vector holds the camera position with its orthographic size, and the next one its
		// forward direction with the far plane.
		Assert.Equal(new Vector4(1, 2, 3, 4), material.GetVector("_HeightmapCameraOriginSize"));
		Assert.Equal(new Vector4(0, 0, 1, 50), material.GetVector("_HeightmapCameraForwardFar"));
		Assert.Same(heightmap.targetTexture, material.values["_OcclusionHeightmap"]);
		Run(1, 0.5f);
		float r = Mathf.Sin(0.5f);
		// After 0.5 s with timescale 1, r = sin 0.5, so the heightmap camera is pitched r × 10
		// degrees back from straight down.
		Near(Quaternion.Euler(90 - r * 10, 90, 0) * Vector3.forward, source.transform.forward);
		Vector4 angle = material.GetVector("_AnimatableAngle");
		Near(new Vector3(Mathf.Sin(r * 10 * Mathf.Deg2Rad), Mathf.Cos(r * 10 * Mathf.Deg2Rad), 0), angle);
		// The main camera faces +x because of its 90° yaw.
		Near(new Vector3(1, 0, 0), material.GetVector("_WorldSpaceCameraForward"));
	}

	[Fact]
	public void DisableRainSwitchesTheRainOffAfterMeasure59() {
		Clock();
		GameObject rain = Wake(Make("Rain"));
		rain.AddComponent<disableRain>();
		// Measure 59 is 118 s. At exactly 118 s the rain is still on, and it goes off on the next
		// frame.
		Run(1, 118);
		Assert.True(rain.activeSelf);
		Run(1, 0.1f);
		Assert.False(rain.activeSelf);
	}
}
