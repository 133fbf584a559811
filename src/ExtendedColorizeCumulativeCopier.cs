/*
 * Tints each copy made by the extended cumulative copier with one color blended from the palette,
 * multiplying the copy's vertex colors by it.
 */
using System;
using System.Linq;
using UnityEngine;

public class ExtendedColorizeCumulativeCopier : ExtendedCumulativeCopier
{
	[SerializeField] Int32 paletteSeed;
	[SerializeField] Color[] palette = new Color[0];

	Color RandomColor () 
	{
		var paletteCount = palette.Length;
		if(palette == null || paletteCount == 0) return Color.white;
		if(paletteCount == 1) return palette[0];

		// value lies in [0, n-1.001); with 3 colors, 1.25 blends palette[1] at weight 0.25 with
		// palette[2] at weight 0.75.
		var value = UnityEngine.Random.value * (paletteCount - 1.001f);
		var valueFrac = value - (Int32)value;
		return palette[(Int32)value] * valueFrac + palette[(Int32)value + 1] * (1 - valueFrac);
	}

	public override void Awake ()
	{
		UnityEngine.Random.seed = paletteSeed;
		base.Awake();
	}
	protected override void Append(Mesh mesh, Matrix4x4 localToWorldMatrix, Boolean reverseNormals) 
	{
		// Recorded before base.Append so the loop below touches only this copy's vertices.
		var vertexOffset = vertices.Count;
		base.Append(mesh, localToWorldMatrix, reverseNormals);
		var colorsCount = colors.Count;
		var randColor = RandomColor();
		for(var i = vertexOffset; i < vertices.Count; i ++) 
		{
			if(i >= colorsCount) {
				colors.Add(randColor);
			}
			else 
			{
				colors[i] *= randColor;
			}
		}
	}
}
