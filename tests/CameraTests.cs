/*
 * Tests for camera components: each one builds a camera object in the test Scene, wakes it and
 * steps frames before reading the camera or an effect's private "_material". Image effects are
 * checked by the shader values they set, and depth and replacement settings by the Camera fields
 * they write. SoldierFix is checked by which camera is main and where a PointConstraint follower
 * sits, both while the fix is active and after it is deactivated.
 */
using UnityEngine;
using Xunit;

public class CameraTests : Scene {
	[Fact]
	public void ImageEffectsSendTheirParametersToTheEffectMaterial() {
		GameObject go = Make("Camera");
		go.AddComponent<Camera>();
		Lensflare flare = Add<Lensflare>(go, "shader", new Shader(), "_GhostCount", 5);
		GammaCorrect gamma = Add<GammaCorrect>(go, "shader", new Shader(), "_Gamma", 1.8f);
		Wake(go);
		Run(1);
		Material flareMaterial = (Material)Get(flare, "_material"), gammaMaterial = (Material)Get(gamma, "_material");
		Assert.Equal(5f, flareMaterial.values["_GhostCount"]);
		// _GhostDispersal and _Exposure are never set in this test, so 0.62 and 2.2 must be the
		// components' own defaults reaching the material.
		Assert.Equal(0.62f, flareMaterial.values["_GhostDispersal"]);
		Assert.Equal(1.8f, gammaMaterial.values["_Gamma"]);
		Assert.Equal(2.2f, gammaMaterial.values["_Exposure"]);
	}

	[Fact]
	public void CameraSettingsSetDepthTextureModeAndReplacementShader() {
		GameObject go = Make("Camera");
		Camera camera = go.AddComponent<Camera>();
		Add<CameraDepthTextureSetting>(go, "setting", DepthTextureMode.Depth);
		Shader shader = new Shader();
		Add<CameraReplacementShader>(go, "shader", shader, "replacementTag", "RenderType");
		Wake(go);
		Run(1);
		Assert.Equal(DepthTextureMode.Depth, camera.depthTextureMode);
		// Once it has applied its mode, the depth setting removes itself from the object.
		Assert.Null(go.GetComponent<CameraDepthTextureSetting>());
		Assert.Same(shader, camera.replacementShader);
		Assert.Equal("RenderType", camera.replacementTag);

		GameObject normals = Make("Normals");
		// The second camera already asks for DepthNormals, and a Depth setting must not reduce
		// that to plain Depth.
		normals.AddComponent<Camera>().depthTextureMode = DepthTextureMode.DepthNormals;
		Add<CameraDepthTextureSetting>(normals, "setting", DepthTextureMode.Depth);
		Wake(normals);
		Assert.Equal(DepthTextureMode.DepthNormals, normals.GetComponent<Camera>().depthTextureMode);
	}

	[Fact]
	public void SoldierFixSwapsTheCamerasAndTheConstraint() {
		Camera first = Wake(Make("First", new Vector3(1, 0, 0))).AddComponent<Camera>();
		Camera second = Wake(Make("Second", new Vector3(2, 0, 0))).AddComponent<Camera>();
		second.enabled = false;
		GameObject follower = Make("Follower");
		PointConstraint constraint = Add<PointConstraint>(follower, "input", first.transform);
		Wake(follower);
		GameObject fix = Make("Fix");
		Add<SoldierFix>(fix, "disable", first, "enable", second, "swap", constraint);
		Wake(fix);
		Run(1);
		Assert.Same(second, Camera.main);
		Near(new Vector3(2, 0, 0), follower.transform.position);
		// Deactivating the fix must undo the swap: the first camera is main again, the second is
		// disabled again and the follower returns to x 1.
		fix.SetActive(false);
		Run(1);
		Assert.Same(first, Camera.main);
		Assert.False(second.enabled);
		Near(new Vector3(1, 0, 0), follower.transform.position);
	}
}
