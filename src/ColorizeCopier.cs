using System;
using UnityEngine;

/**
 * ColorizeCopier
 * 
 * Copier whose copies are each tinted by a colour of the palette, picked from paletteSeed
 */

public abstract class ColorizeCopier : Copier {
	[SerializeField] protected Int32 paletteSeed;
	[SerializeField] Color[] palette = new Color[0];

	// One tint per copy, blended between two neighbouring palette entries; white with no palette.
	Color RandomColor () {
		if(palette.Length == 0) return Color.white;
		if(palette.Length == 1) return palette[0];

		var value = UnityEngine.Random.value * (palette.Length - 1.001f);
		var valueFrac = value - (Int32)value;
		return palette[(Int32)value] * valueFrac + palette[(Int32)value + 1] * (1 - valueFrac);
	}

	public override void Awake (){
		// Seeds the shared Unity generator before Copier.Awake runs Generate.
		UnityEngine.Random.seed = paletteSeed;
		base.Awake();
	}

	protected override void Append(Mesh mesh, Matrix4x4 localToWorldMatrix, Boolean reverseNormals = false){
		var vertexOffset = vertices.Count;
		base.Append(mesh, localToWorldMatrix, reverseNormals);
		var randColor = RandomColor();
		for(var i = vertexOffset; i < vertices.Count; i ++)
			colors[i] *= randColor;
	}
}
