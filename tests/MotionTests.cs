/*
 * Tests for transform and material animators: rotators, movers, look-at followers, ripple, scroll,
 * fog and vertex colour components are woken together and stepped with Run. Expected angles and
 * offsets follow from the speeds given and the elapsed time, and Run's second argument sets the
 * frame length in seconds.
 */
using UnityEngine;
using Xunit;

public class MotionTests : Scene {
	[Fact]
	public void RotatorsSpinAndSwingAndTheShoutoutGrows() {
		GameObject rotate = Make("Rotate");
		Add<Rotate>(rotate, "speed", 5f, "localAxis", "Y");
		GameObject sine = Make("Sine");
		Add<SineRotate>(sine, "speed", 1f, "limits", new Vector2(0, 180), "localAxis", "Z");
		GameObject blokjes = Make("Blokjes");
		Add<Blokjes_rotatie>(blokjes, "RotationY", 90f);
		GameObject shoutout = Make("Shoutout");
		Add<ShoutoutRotatie>(shoutout, "RotationX", 90f);
		foreach (GameObject go in new[] { rotate, sine, blokjes, shoutout }) Wake(go);
		Run(1);
		// A single frame turns the Y rotator 10 degrees.
		Near(new Vector3(Mathf.Sin(10 * Mathf.Deg2Rad), 0, Mathf.Cos(10 * Mathf.Deg2Rad)), rotate.transform.forward);
		Run(29);
		// After half a second the sine maps −1..1 onto the 0..180 limits, giving (sin 0.5 + 1) ×
		// 90.
		Assert.True(Quaternion.Euler(0, 0, (Mathf.Sin(0.5f) + 1) * 90) == sine.transform.localRotation);
		Run(30);
		Near(new Vector3(1, 0, 0), blokjes.transform.forward);
		// A 90° turn about x points forward straight down.
		Near(new Vector3(0, -1, 0), shoutout.transform.forward);
		Run(140);
		Near(0.5f, shoutout.transform.localScale.x, 0.005f);
	}

	[Fact]
	public void MoversFollowTargetsAndRippleTheirChildren() {
		Clock();
		GameObject mover = Make("Mover");
		mover.transform.rotation = Quaternion.Euler(0, 90, 0);
		Add<z_move>(mover, "SpeedZ", 2f);
		Transform target = Wake(Make("Target", new Vector3(0, 0, -5))).transform;
		GameObject look = Make("Look");
		Add<LookAt>(look, "target", target);
		GameObject smooth = Make("Smooth");
		Add<LookAt>(smooth, "target", target, "smooth", true, "useFixedUpdate", true, "rigidity", 6f);
		GameObject ripple = Make("Ripple");
		Transform[] children = { Make("L", ripple.transform).transform, Make("M", ripple.transform).transform, Make("R", ripple.transform).transform };
		for (int i = 0; i < 3; i++) {
			children[i].localPosition = new Vector3(i - 1, 0, 0);
			children[i].gameObject.SetActive(true);
		}
		ripple.AddComponent<RippleChildren>();
		foreach (GameObject go in new[] { mover, look, smooth, ripple }) Wake(go);
		Run(1, 0.05f);
		Near(new Vector3(0, 0, -1), look.transform.forward);
		// With rigidity 6 and a 0.05 s fixed step, one frame moves the smooth follower 0.3 of the
		// way toward the target rotation.
		Near(Quaternion.Slerp(Quaternion.identity, look.transform.rotation, 0.3f) * Vector3.forward, smooth.transform.forward);
		Run(9, 0.05f);
		Near(new Vector3(-1, 0, 0), mover.transform.position);
		Near(new Vector3(-1, 0, 0), children[0].localPosition);
		Near(new Vector3(-0.5f, 0, 0), children[1].localPosition);
		// After ten frames the middle child is offset to −0.5 while both outer children are back
		// at their starting positions.
		Near(new Vector3(1, 0, 0), children[2].localPosition);
	}

	[Fact]
	public void MaterialAndSceneAnimatorsWriteTheirFields() {
		Clock();
		Material material = new Material(new Shader());
		material.SetVector("_MainTex_ST", new Vector4(2, 3, 0, 0));
		GameObject go = Make("Animators");
		Add<AnimatedMaterialColor>(go, "material", material, "colorAttribName", "_Tint", "colorAttrib", new Color(1, 0, 0));
		Add<ScrollTextureOverTime>(go, "material", material, "attribNames", new[] { "_MainTex_ST" }, "offsetOverTime", new Vector2(1, -1));
		Add<FogAnimator>(go, "fog", true, "mode", FogMode.Linear, "linearEndDistance", 40f, "expDensity", 0.3f);
		Add<VertexColorByScale>(go, "colorize", new Color(0.1f, 0.1f, 0.1f, 0.1f));
		GameObject child = Make("Child", go.transform);
		child.SetActive(true);
		child.AddComponent<MeshFilter>().sharedMesh = Triangle();
		child.transform.localScale = new Vector3(2, 2, 2);
		Wake(go);
		Run(2, 0.5f);
		Assert.Equal(new Vector4(1, 0, 0, 1), material.GetVector("_Tint"));
		// One second at (1,−1) per second moves the offset to (1,−1) and leaves the tiling (2,3)
		// untouched.
		Assert.Equal(new Vector4(2, 3, 1, -1), material.GetVector("_MainTex_ST"));
		Assert.True(RenderSettings.fog);
		Assert.Equal(FogMode.Linear, RenderSettings.fogMode);
		Assert.Equal(40, RenderSettings.fogEndDistance);
		// The density is not left at the configured 0.3.
		Assert.NotEqual(0.3f, RenderSettings.fogDensity);
		Color color = child.GetComponent<MeshFilter>().sharedMesh.colors[2];
		// The child, doubled in scale, is tinted to 0.9 on both r and a.
		Near(0.9f, color.r);
		Near(0.9f, color.a);
	}
}
