/*
 * Each frame, keeps xy of every named vector property and sets zw to offsetOverTime times
 * RealTime.time.
 */
using UnityEngine;

[ExecuteInEditMode]
public class ScrollTextureOverTime : MonoBehaviour
{
	[SerializeField]
	private Vector2 offsetOverTime;

	[SerializeField]
	string[] attribNames;
	[SerializeField]
	Material material;
	
	void Update()
	{
		for(int i = 0; i < attribNames.Length; i++)
		{
			Vector4 vec = material.GetVector(attribNames[i]);
			material.SetVector(attribNames[i], new Vector4(vec.x, vec.y, offsetOverTime.x * RealTime.time, offsetOverTime.y * RealTime.time));
		}
	}
}
