/*
 * Base for mesh generators: Awake creates or clears the output mesh, hands it to any MeshFilter,
 * runs the subclass Generate, then optionally flips UV v.
 */
using UnityEngine;

[ExecuteInEditMode]
public abstract class GeometricWidget : MonoBehaviour
{
	[SerializeField] private bool flip_uv_y;
	[System.NonSerialized] protected Mesh output;

	protected abstract void Generate();
	
	public Mesh GetOutput()
	{
		// Lets another widget read this mesh before this one's own Awake has run.
		if(output == null)
			Awake();
		return output;
	}
	
	void Awake()
	{
		if(output == null)
		{
			output = new Mesh();
		}
		else
		{
			output.Clear();
		}

		MeshFilter mf = GetComponent<MeshFilter>();
		if(mf != null)
		{
			mf.sharedMesh = output;
		}

		Generate();
		
		if(output.uv != null && flip_uv_y)
		{
			Vector2[] uv = output.uv;
			for(int i = 0; i < uv.Length; i++)
			{
				uv[i].y = 1.0f - uv[i].y;
			}
			output.uv = uv;
		}
	}
}
