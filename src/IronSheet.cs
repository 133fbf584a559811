using UnityEngine;
internal class IronSheet : GeneratorBase
{
	[SerializeField]
	private Color startColor;
	[SerializeField]
	private Color endColor;
	[SerializeField]
	private int divisions = 50;
	[SerializeField]
	private float amplitude = 0.02f;
	[SerializeField]
	private float waveCount = 10f;
	/// <summary>
	/// Builds 2×divisions vertices, a bottom and a top one per column from x -1 to 1. Needs
	/// divisions of at least 2, since 1 divides by zero.
	/// </summary>
	protected override void Generate()
	{
		for (int i = 0; i < divisions; i++)
		{
			float t = (float)i / (divisions - 1);
			float z = Mathf.Sin(t * Mathf.PI * 2f * waveCount) * amplitude;
			vertices.Add(new Vector3(t * 2f - 1f, -1f, z));
			vertices.Add(new Vector3(t * 2f - 1f, 1f, z));
			uv.Add(new Vector2(t, 0f));
			uv.Add(new Vector2(t, 1f));
			colors.Add(startColor);
			colors.Add(endColor);
			if (i > 0)
			{
				// Two triangles join column i-1 to column i, so 50 divisions give 98 triangles.
				triangles.AddRange(new int[6]
				{
					i * 2 + 1,
					i * 2,
					i * 2 - 2,
					i * 2 - 2,
					i * 2 - 1,
					i * 2 + 1
				});
			}
		}
	}
}
