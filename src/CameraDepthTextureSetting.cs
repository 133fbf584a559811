using UnityEngine;

[ExecuteInEditMode]
public class CameraDepthTextureSetting : MonoBehaviour
{
	[SerializeField]
	private DepthTextureMode setting;
	
	void Awake()
	{
		//If this camera already renders depth and normals, do nothing
		if(camera.depthTextureMode == DepthTextureMode.DepthNormals) return;
		
		//If the desired setting is depth and normals, set it
		if(setting == DepthTextureMode.DepthNormals)
		{
			camera.depthTextureMode = setting;
			return;
		}
		
		//Otherwise, replace the current setting if it differs.
		if(setting != camera.depthTextureMode)
		{
			camera.depthTextureMode = setting;
		}

		// In edit mode the component stays so it runs again on the next load.
		if(Application.isPlaying)
			Destroy(this);
	}
}
