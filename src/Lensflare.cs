/*
 * Sets the three textures plus the threshold, ghost, halo, distortion, scale and blur values on
 * the material every frame, then copies the rendered image through it.
 */
using UnityEngine;

[ExecuteInEditMode]
[AddComponentMenu("Image Effects/Custom/CircularLensflare")]
public class Lensflare : ImageEffectBase {

	public Texture2D _RampTex = null;
	public Texture2D _Dirt = null;
	public Texture2D _Star = null;

	public float _Threshold = 0.25f;
	public int _GhostCount = 8;
	public float _GhostDispersal = 0.62f;
	public float _HaloWidth = 0.49f;
	public float _Distortion = 20f;

	public float _PostScale = 0.20f;
	public float _HBlur = 0.006f;
	public float _VBlur = 0.010f;

	void OnRenderImage (RenderTexture source, RenderTexture destination) {
		material.SetTexture("_RampTex", _RampTex);
		material.SetTexture("_Dirt", _Dirt);
		material.SetTexture("_Star", _Star);
		material.SetFloat("_Threshold", _Threshold);
		// _GhostCount is an int, and it is widened to float here because the material only takes
		// it as a float.
		material.SetFloat("_GhostCount", _GhostCount);
		material.SetFloat("_GhostDispersal", _GhostDispersal);
		material.SetFloat("_HaloWidth", _HaloWidth);
		material.SetFloat("_Distortion", _Distortion);
		material.SetFloat("_PostScale", _PostScale);
		material.SetFloat("_HBlur", _HBlur);
		material.SetFloat("_VBlur", _VBlur);
		// The material's shader runs over the source image, and the result is written to
		// destination.
		Graphics.Blit(source, destination, material);
	}
}
