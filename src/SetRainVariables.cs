/*
 * Feeds rain shader parameters to the material: the heightmap camera's position, orthographic
 * size, direction, far plane and render texture, a slowly swinging angle, and the main camera's
 * forward. Heightmap values are set once in Awake, or every frame when heightmapIsRealtime is set.
 */
using UnityEngine;

[ExecuteInEditMode]
public class SetRainVariables : MonoBehaviour
{
	private float _radAmount;

	[SerializeField]
	private Material material;
	
	[SerializeField]
	private Camera heightmapSource;
	
	[SerializeField]
	private bool rotateHeightmap;
	
	[SerializeField]
	private bool heightmapIsRealtime;
	
	[SerializeField]
	private float rotationAmount = 7;
	
	[SerializeField]
	private float rotationTimescale = 0.2f;
	
	void Awake()
	{
		_radAmount = rotationAmount * Mathf.Deg2Rad;
		SetHeightmap();
	}
	
	void SetHeightmap()
	{
		Vector4 zeroW = heightmapSource.transform.position;
		Vector4 world = heightmapSource.transform.forward;
		zeroW.w = heightmapSource.orthographicSize;
		world.w = heightmapSource.farClipPlane;
		
		material.SetVector("_HeightmapCameraOriginSize", zeroW);
		material.SetVector("_HeightmapCameraForwardFar", world);
		material.SetVector("_HeightmapCameraRight", heightmapSource.transform.right);
		
		material.SetTexture("_OcclusionHeightmap", heightmapSource.targetTexture);
	}
	
	void Update()
	{
		float r = Mathf.Sin(Time.realtimeSinceStartup * rotationTimescale);
		
		if(rotateHeightmap)
			heightmapSource.transform.rotation = Quaternion.Euler(90 - r * rotationAmount, 90, 0);
		
		r = r * _radAmount;
		
		// The sway goes out as its sine and cosine; at the 7 degree peak, sin is about 0.122.
		material.SetVector("_AnimatableAngle", new Vector2(Mathf.Sin(r), Mathf.Cos(r)));
		material.SetVector("_WorldSpaceCameraForward", Camera.main.transform.forward);
		
		if(heightmapIsRealtime)
		    SetHeightmap();
	}
}
