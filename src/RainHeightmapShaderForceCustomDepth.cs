/*
 * A variant of the rain heightmap camera that draws with a replacement shader into a
 * single-channel R8 target cleared to white, instead of a depth texture. It builds the same splash
 * pool and raycast point set and keeps splashes stopped until used. It mirrors this component's
 * enable, disable and destroy onto the splash objects.
 */
using UnityEngine;

public class RainHeightmapShaderForceCustomDepth : MonoBehaviour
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
	
	[SerializeField]
	private Shader shader;
	
	[SerializeField]
	private string replacementTag;
	
	void Awake()
	{	
		camera.SetReplacementShader(shader, replacementTag);
		
		camera.targetTexture = new RenderTexture(width, height, 8, RenderTextureFormat.R8, RenderTextureReadWrite.Linear); // Note: This might cause weirdness between PC/Mobile
		camera.clearFlags = CameraClearFlags.SolidColor;
		camera.backgroundColor = Color.white; // Because solid color requires alpha of 1
		
		float duration = splashPrefab.animation.clip.length;
		splashCount = (int)(duration * splashesPerSecond) + 1;
		splashes = new GameObject[splashCount];
		for(int i = 0; i < splashCount; i++)
		{
			splashes[i] = (GameObject) Instantiate(splashPrefab);
			// Instances start stopped, so only splashes fired by Update play.
			splashes[i].animation.Stop();
		}
		
		System.Collections.Generic.List<Vector3> rayPoints = new System.Collections.Generic.List<Vector3>();
		for(int i = 0; i < width; i++)
		{
			float pX = ((float)i / width)*2f-1;
			for(int j = 0; j < height; j++)
			{
				float pY = ((float)j / height)*2f-1;
				// Grid points span ±orthographicSize along world right and forward around this
				// object, with pX and pY from -1 up to just under 1.
				Vector3 worldPoint = (Vector3.right *pX * camera.orthographicSize + Vector3.forward * pY * camera.orthographicSize) + transform.position;
				
				RaycastHit hit;
				if(Physics.Raycast(worldPoint, transform.forward, out hit, camera.farClipPlane)) 
					rayPoints.Add(hit.point);
			}
		}
		rayPool = rayPoints.ToArray();
		camera.Render();
	}
	
	void OnDisable()
	{
		// The splashes are instantiated without a parent, so they are hidden and shown here along
		// with this component.
		foreach(GameObject s in splashes)
			if(s!= null) s.SetActive(false);
	}
	
	void OnEnable()
	{
		foreach(GameObject s in splashes)
			if(s!= null) s.SetActive(true);
	}
	
	void OnDestroy()
	{
		foreach(GameObject s in splashes)
			Destroy(s);
	}

	void Update()
	{
		camera.Render();
		
		int lastInt = (int)t;
		// t advances at a quarter of splashesPerSecond; with 3, that is 0.75 splashes per second,
		// while the pool is still sized for the full rate.
		t += (Time.deltaTime * splashesPerSecond) * .25f;
		
		for(int i = lastInt; i < (int)t && rayPool.Length > 0; i++)
		{
			splashes[i%splashCount].transform.position = rayPool[(int)(Random.value*0.99999f*rayPool.Length)];
			splashes[i%splashCount].animation.Play();
		}
	}
}
