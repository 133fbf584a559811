/*
 * Base component for procedural meshes. Awake calls Generate, which fills static buffers shared by
 * all generators, copies them into the output mesh, then clears them and assigns the mesh to any
 * MeshFilter. An attribute is written only if its count equals the vertex count. Reading output
 * builds the mesh on first use.
 */
using UnityEngine;
using System.Collections.Generic;

public abstract class GeneratorBase : MonoBehaviour {
	[SerializeField] bool automaticNormals;
	protected Mesh inputMesh;
	
	/// <summary>
	/// Shared by every generator, so each generation must finish and clear the buffers before
	/// another one writes to them.
	/// </summary>
	[System.NonSerialized] protected static List<Vector3> vertices = new List<Vector3>();
	[System.NonSerialized] protected static List<Vector2> uv = new List<Vector2>();
	[System.NonSerialized] protected static List<Vector2> uv2 = new List<Vector2>();
	[System.NonSerialized] protected static List<Vector3> normals = new List<Vector3>();
	[System.NonSerialized] protected static List<Vector4> tangents = new List<Vector4>();
	[System.NonSerialized] protected static List<Color> colors = new List<Color>();
	[System.NonSerialized] protected static List<int> triangles = new List<int>();

	[System.NonSerialized] protected Mesh _output;
	public Mesh output {
		get {
			if(_output == null) Awake();
			return _output;
		}
	}

	void OnApplicationQuit () {
		// Uses the property, so a missing mesh is built first and then destroyed.
		Destroy(output);
	}

	public virtual void Awake(){
		if(_output == null)
			_output = new Mesh();

		Generate();
		
		_output.vertices = vertices.ToArray();
		// A list shorter or longer than the vertex list is left out of the mesh instead of raising
		// a mismatch.
		if(uv.Count == vertices.Count)
			_output.uv = uv.ToArray();
		if(uv2.Count == vertices.Count)
			_output.uv2 = uv2.ToArray();
		if(normals.Count == vertices.Count)
			_output.normals = normals.ToArray();
		if(tangents.Count == vertices.Count)
			_output.tangents = tangents.ToArray();
		if(colors.Count == vertices.Count)
			_output.colors = colors.ToArray();
		_output.triangles = triangles.ToArray();
		_output.RecalculateBounds();
		// Normals are computed only when no full set was supplied.
		if(automaticNormals && normals.Count != vertices.Count)
			_output.RecalculateNormals();
		
		// Clearing resets the shared buffers so the next generator starts empty.
		vertices.Clear();
		uv.Clear();
		uv2.Clear();
		normals.Clear();
		tangents.Clear();
		colors.Clear();
		triangles.Clear();
		
		var meshFilter = GetComponent<MeshFilter>();
		if(meshFilter != null)
			meshFilter.sharedMesh = _output;
	}

	protected abstract void Generate();
}
