/*
 * On Awake, makes this camera draw objects with the set replacement shader, matched by tag.
 */
using UnityEngine;

[ExecuteInEditMode]
public class CameraReplacementShader : MonoBehaviour
{
	[SerializeField]
	private Shader shader;
	
	[SerializeField]
	private string replacementTag;
	
	void Awake()
	{
		camera.SetReplacementShader(shader, replacementTag);
	}
}
