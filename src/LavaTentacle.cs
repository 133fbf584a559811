/*
 * Colors the meshes of a tentacle's child segments with a fading luminance and a brightness pulse
 * that runs along the segments. Awake gives each segment its own mesh copy. Each Update then fades
 * toward the serialized color through Colorize, which subclasses also call with their own colors.
 */
using System.Collections.Generic;
using UnityEngine;
[ExecuteInEditMode]
public class LavaTentacle : MonoBehaviour
{
	protected Color luminance = Color.black;
	[SerializeField]
	private Vector4 color = Vector4.one;
	[SerializeField]
	protected float bendSpeed = 5f;
	[SerializeField]
	protected float pulse = 0.5f;
	[SerializeField]
	protected float pulseSpread = 0.5f;
	protected virtual void Awake()
	{
		luminance = Color.white;
		foreach (MeshFilter meshFilter in GetComponentsInChildren<MeshFilter>())
		{
			// Reading mesh makes a per-object copy, so vertex colors written later do not change
			// other objects that share the asset.
			meshFilter.sharedMesh = meshFilter.mesh;
		}
	}
	protected virtual void Update()
	{
		Colorize(color);
	}
	protected void Colorize(Color lumi)
	{
		luminance = Color.Lerp(luminance, lumi, Mathf.Clamp01(Time.deltaTime * bendSpeed));
		MeshFilter[] segments = GetComponentsInChildren<MeshFilter>();
		int segmentCount = segments.Length;
		// The pulse center is measured in segment indices: pulse 0.5 over 10 segments puts it at
		// segment 5.
		float pulseCenter = pulse % 1f * segmentCount;
		for (int i = 0; i < segmentCount; i++)
		{
			// Brightness is 1 at the center and falls by 1/pulseSpread per segment away, going
			// negative past pulseSpread; with spread 0.5, segments 4 and 6 get -1.
			float brightness = (pulseSpread - Mathf.Abs(pulseCenter - i)) / pulseSpread;
			int vertexCount = segments[i].sharedMesh.vertexCount;
			List<Color> colors = new List<Color>();
			for (int j = 0; j < vertexCount; j++)
			{
				colors.Add(luminance * brightness);
			}
			segments[i].sharedMesh.colors = colors.ToArray();
		}
	}
}
