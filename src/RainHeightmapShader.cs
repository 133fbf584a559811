/*
 * Renders this camera into a depth texture and scatters pooled splash effects over the geometry
 * below it. Awake builds the target texture, a pool of splash instances and a set of surface
 * points found by raycasting a grid. Update renders the camera each frame and plays splashes at
 * random pool points.
 */
using UnityEngine;

public class RainHeightmapShader : MonoBehaviour
{
	[SerializeField]
	private int width = 256;
	
	[SerializeField]
	private int height = 256;
	
	[SerializeField]
	private int splashesPerSecond = 3;
	
	[SerializeField]
	GameObject splashPrefab;
	int splashCount;
	GameObject[] splashes;
	float t;
	
	Vector3[] rayPool;
	
	void Awake()
	{	
		camera.targetTexture = new RenderTexture(width, height, 0, RenderTextureFormat.Depth, RenderTextureReadWrite.Linear);
		
		float duration = splashPrefab.animation.clip.length;
		// The pool covers one clip's length of splashes: a 2 s clip at 3 per second gives 7
		// instances, reused in turn.
		splashCount = (int)(duration * splashesPerSecond) + 1;
		splashes = new GameObject[splashCount];
		for(int i = 0; i < splashCount; i++)
		{
			splashes[i] = (GameObject) Instantiate(splashPrefab);
		}
		
		System.Collections.Generic.List<Vector3> rayPoints = new System.Collections.Generic.List<Vector3>();
		for(int i = 0; i < width; i++)
		{
			float pX = ((float)i / width)*2f-1;
			for(int j = 0; j < height; j++)
			{
				float pY = ((float)j / height)*2f-1;
				Vector3 worldPoint = (Vector3.right *pX * camera.orthographicSize + Vector3.forward * pY * camera.orthographicSize) + transform.position;
				
				RaycastHit hit;
				// Rays go along the camera forward; misses are dropped, and with an empty pool
				// Update places no splash.
				if(Physics.Raycast(worldPoint, transform.forward, out hit, camera.farClipPlane)) 
					rayPoints.Add(hit.point);
			}
		}
		rayPool = rayPoints.ToArray();
		camera.Render();
	}
	
	void Update()
	{
		camera.Render();
		
		int lastInt = (int)t;
		t += (Time.deltaTime * splashesPerSecond);
		
		// Fires one splash per whole number t passes this frame; t going from 2.9 to 3.2 fires
		// once.
		for(int i = lastInt; i < (int)t && rayPool.Length > 0; i++)
		{
			// Random.value can reach 1; the 0.99999 factor keeps the index below the pool length.
			splashes[i%splashCount].transform.position = rayPool[(int)(Random.value*0.99999f*rayPool.Length)];
			splashes[i%splashCount].animation.Play();
		}
	}
}
