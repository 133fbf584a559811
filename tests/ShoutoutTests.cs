/*
 * Tests that build scenes from plain objects and run them frame by frame to check the shoutout
 * animations. In one, a keyboard flies toward the camera, its first four keys settle into slots
 * under the camera and the rest are destroyed. In the other, two shoutouts grow, turn toward the
 * camera, approach it and disappear, and a looping movie stops at the end.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ShoutoutTests : Scene {
	static Transform MainCamera() {
		GameObject camera = Wake(Make("Camera", new Vector3(0, 0, -10)));
		camera.AddComponent<Camera>();
		return camera.transform;
	}

	[Fact]
	public void KeyboardFliesInAndTheShoutoutKeysTakeTheirSlots() {
		Transform camera = MainCamera();
		GameObject keyboard = Make("Keyboard", new Vector3(0, 0, 200));
		// Key i sits at local x = i - 5, so the ten keys span -5 to 4.
		Key_new[] keys = "aidsxyzqwe".Select((letter, i) => {
			GameObject key = Make(letter.ToString(), keyboard.transform);
			key.transform.localPosition = new Vector3(i - 5, 0, 0);
			key.SetActive(true);
			return key.AddComponent<Key_new>();
		}).ToArray();
		Add<Keyboard_new>(keyboard, "mainCamera", camera, "cancerChance", 2);
		Wake(keyboard);
		// Only "aids" may get a final position, and in that order.
		Assert.Equal("aids", new string(keys.Where(k => k.finalPosition != null).Select(k => k.finalPosition.name[0]).ToArray()));
		Assert.Contains(keys, k => k.hasCancer);
		Run(60);
		Assert.True(keyboard.transform.position.z < 200 - 69);
		// Among the leftover keys, a key is scaled above 1 exactly when it has cancer.
		Assert.All(keys.Skip(4), k => Assert.Equal(k.hasCancer, k.transform.localScale.x > 1));
		Run(300);
		// Destroyed Unity objects compare equal to null.
		Assert.True(keyboard == null);
		Assert.All(keys.Skip(4), k => Assert.True(k == null));
		foreach (Key_new key in keys.Take(4)) {
			Assert.Same(key.finalPosition.transform, key.transform.parent);
			// Each key's slot lies two levels below the camera.
			Assert.Same(camera, key.transform.parent.parent.parent);
			Near(key.finalPosition.transform.position, key.transform.position);
			Near(0.5f, key.transform.lossyScale.x, 0.01f);
		}
		// This is 1.32 units in front of the camera at z = -10.
		Near(-8.68f, keys[0].transform.position.z, 0.2f);
	}

	[Fact]
	public void ShoutoutsGrowFaceTheCameraFlyInAndGo() {
		Transform camera = MainCamera();
		MovieTexture movie = new MovieTexture();
		GameObject computers = Make("Computers", new Vector3(0, 0, 20));
		Add<shoutout_computers>(computers, "mainCamera", camera, "movieShoutout", movie);
		GameObject dries = Make("Dries", new Vector3(0, 0, 20));
		Add<shoutout_dries>(dries, "mainCamera", camera);
		Material material = new Material(new Shader());
		GameObject screen = Make("Screen");
		screen.AddComponent<Renderer>().sharedMaterial = material;
		Add<moviePlay>(screen, "movieShoutout1", movie);
		foreach (GameObject go in new[] { computers, dries, screen }) Wake(go);
		Assert.True(movie.isPlaying && movie.loop);
		Run(10);
		Assert.Same(movie, screen.GetComponent<Renderer>().material.mainTexture);
		// Reading Renderer.material gives a per-renderer copy, so the shared material stays
		// untextured.
		Assert.Null(material.mainTexture);
		foreach (GameObject go in new[] { computers, dries }) {
			Assert.InRange(go.transform.localScale.x, 0.015f, 0.02f);
			Assert.InRange(go.transform.position.z, 5, 19);
			// A forward of (0, 0, -1) points back at the camera.
			Near(new Vector3(0, 0, -1), go.transform.forward, 0.01f);
		}
		Run(110);
		Assert.True(computers == null);
		Assert.False(movie.isPlaying);
		Assert.True(dries == null);
	}
}
