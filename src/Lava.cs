using UnityEngine;
[ExecuteInEditMode]
public class Lava : UnityNoise
{
	public Material mtl;
	[System.NonSerialized] public bool isInitialized;
	public override void Awake()
	{
		// The flag makes any repeated Awake call return at once. It is not saved, so a loaded
		// scene builds its texture again.
		if (isInitialized)
		{
			return;
		}
		isInitialized = true;
		base.Awake();
		target.anisoLevel = 3;
		target.filterMode = FilterMode.Trilinear;
		mtl.mainTexture = target;
	}
	protected override void Update()
	{
		// Puts the noise texture back whenever the material's main texture is swapped.
		if (mtl.mainTexture != target)
		{
			mtl.mainTexture = target;
		}
	}
}
