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
			// Reading mesh gives this object its own copy. Storing it as sharedMesh keeps colour
			// writes off meshes shared with other tentacles.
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
		MeshFilter[] componentsInChildren = GetComponentsInChildren<MeshFilter>();
		int num = componentsInChildren.Length;
		float num2 = pulse % 1f * num;
		for (int i = 0; i < num; i++)
		{
			// Brightness is 1 at the pulse centre and 0 at pulseSpread away. With 10 segments,
			// pulse 0.3 lights segment 3 fully. pulseSpread must not be zero.
			float num3 = (pulseSpread - Mathf.Abs(num2 - i)) / pulseSpread;
			int vertexCount = componentsInChildren[i].sharedMesh.vertexCount;
			List<Color> list = new List<Color>();
			for (int j = 0; j < vertexCount; j++)
			{
				list.Add(luminance * num3);
			}
			componentsInChildren[i].sharedMesh.colors = list.ToArray();
		}
	}
}
