/*
 * Generates a tileable rain-drop texture and assigns it to the material's _MainTex. Each of
 * density drops is stamped as a vertical ellipse at a random spot. It writes opacity to red, a
 * random value to green and a random depth to blue; where drops overlap, the larger blue stays.
 */
using UnityEngine;

[ExecuteInEditMode]
public class RainTexture : MonoBehaviour
{
	[SerializeField] private int width = 512, height = 256;
	
	[SerializeField] private int density = 0;
	[SerializeField] private Vector3 dropRadiusRange = new Vector3(2,4,0);
	[SerializeField] private Vector3 verticalMotionBlurRange = new Vector3(6, 30, 0);
	[SerializeField] private Material material;
	[SerializeField] private int seed;
	
	private Texture2D writeTarget;
	
	private int _seedCache;
	
	void Awake()
	{
		// A fixed seed gives the same pattern on every rebuild.
		UnityEngine.Random.seed = seed;
		
		// z holds the span of each range, used by ApplyStencil.
		dropRadiusRange.z = dropRadiusRange.y - dropRadiusRange.x;
		verticalMotionBlurRange.z = verticalMotionBlurRange.y - verticalMotionBlurRange.x;
		
		if(writeTarget != null)
		{
			Destroy(writeTarget);
		}
		
		writeTarget = new Texture2D(width, height, TextureFormat.RGB24, true, true);
		
		Color[] colors = new Color[width * height];
		for(int i = 0; i < density; i++)
		{
			ApplyStencil(Mathf.FloorToInt(Random.value * width), Mathf.CeilToInt(Random.value * height), ref colors);
		}

		writeTarget.SetPixels(colors);
		writeTarget.Apply();
		
		material.SetTexture("_MainTex", writeTarget);
	}
	
	private void ApplyStencil(int centerX, int centerY, ref Color[] colors)
	{
		// Radius falls between twice the range minimum and twice its maximum; the defaults give 4
		// to 8 pixels.
		int radius = Mathf.CeilToInt(2 * Random.value * dropRadiusRange.z + dropRadiusRange.x * 2);
		int motionBlur = Mathf.CeilToInt(radius * ((Random.value * verticalMotionBlurRange.z) + verticalMotionBlurRange.x));
		
		float angle = Mathf.Sqrt(Random.value);

		float zDepth = Random.value;
		
		for(int i = -radius; i <= radius; i++)
		{
			for(int j = -motionBlur; j <= motionBlur; j++)
			{
				float alpha = 0;
				Vector2 localPoint = new Vector2((float)i/radius, (float)j/motionBlur);
				float sqrDist = Vector2.Dot(localPoint, localPoint);
				if(sqrDist > 1f) continue;
				
				alpha = Mathf.Clamp01(1-Mathf.Sqrt(sqrDist));
				if(alpha < 0.001f) continue;

				// Remapping keeps only the inner half of the ellipse: distance 0.25 gives 0.75,
				// then 0.5.
				alpha = Mathf.Clamp01(((alpha * 2)-1));

				// Adding width and height before the modulo wraps offsets past either edge, so
				// drops tile.
				int idx = ((i + centerX + width) % width) + ((j + centerY + height) % height) * width;
				if(colors[idx].b > zDepth) continue;
				colors[idx] = new Color(alpha, angle, zDepth);
			}
		}
	}
}
