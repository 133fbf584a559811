/*
 * Merges the meshes of several chosen objects into one mesh in world space. Awake resolves each
 * input to a mesh and its current world matrix, then base.Awake calls Generate, which appends
 * every pair into the shared buffers. Append fills attributes a mesh lacks with defaults so every
 * buffer stays as long as the vertex list, then transforms the new vertices and offsets the new
 * triangle indices.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

class Combine : GeneratorBase {
	[SerializeField] Transform [] inputs;
	
	List<Mesh> inputMeshes = new List<Mesh>();
	List<Matrix4x4> inputTransforms = new List<Matrix4x4>();

	protected override void Generate(){
		for(int i = 0; i < inputMeshes.Count; i ++){
			Append(inputMeshes[i], inputTransforms[i]);
		}
	}

	protected virtual void Append(Mesh mesh, Matrix4x4 localToWorldMatrix, Boolean reverseNormals = false){
		// The inverse transpose keeps normals perpendicular to surfaces under non-uniform scale;
		// scale (2,1,1) shrinks a normal's x by half instead of doubling it.
		var localToWorldMatrixNormal = localToWorldMatrix.inverse.transpose;
		var meshVertexCount = mesh.vertexCount;
		// Vertices already in the shared buffer; every index of this mesh is shifted by it, so
		// after a 4-vertex mesh the next mesh's index 0 becomes 4.
		var vertexOffset = vertices.Count;
		
		//copy the data out, and fill in any gaps in the mesh data
		vertices.AddRange(mesh.vertices);
		if(mesh.uv != null && mesh.uv.Length == meshVertexCount){
			uv.AddRange(mesh.uv);
		}else{
			for(int i = 0; i < meshVertexCount; i ++)
				uv.Add(Vector2.zero);
		}

		if(mesh.uv2 != null && mesh.uv2.Length == meshVertexCount){
			uv2.AddRange(mesh.uv2);
		}else{
			for(int i = 0; i < meshVertexCount; i ++)
				uv2.Add(Vector2.zero);
		}

		if(mesh.normals != null && mesh.normals.Length == meshVertexCount){
			normals.AddRange(mesh.normals);
		}else{
			for(int i = 0; i < meshVertexCount; i ++)
				normals.Add(Vector3.up);
		}
		if(mesh.tangents != null && mesh.tangents.Length == meshVertexCount){
			tangents.AddRange(mesh.tangents);
		}else{
			for(int i = 0; i < meshVertexCount; i ++)
				tangents.Add(Vector3.right);
		}
				
		if(mesh.colors != null && mesh.colors.Length == meshVertexCount){
			colors.AddRange(mesh.colors);
		}else{
			for(int i = 0; i < meshVertexCount; i ++)
				colors.Add(Color.white);
		}
		
		//move the vertices, normals, and tangents into comon space
		for(int i = 0; i < meshVertexCount; i ++){
			vertices[vertexOffset + i] = localToWorldMatrix.MultiplyPoint(vertices[vertexOffset + i]);
			normals[vertexOffset + i] = localToWorldMatrixNormal.MultiplyVector(normals[vertexOffset + i]);
			// MultiplyVector drops w, so the original w is added back, as it encodes handedness
			// rather than direction.
			tangents[vertexOffset + i] = (Vector4)localToWorldMatrix.MultiplyVector(tangents[vertexOffset + i]) + new Vector4(0, 0, 0, tangents[vertexOffset + i].w);
		}
		
		//move the triangles
		var triangleCount = mesh.triangles.Length;
		var triangleOffset = triangles.Count;
		triangles.AddRange(mesh.triangles);

		Int32 tempNormal;
		for(int i = 0; i < triangleCount; i += 3){
			triangles[triangleOffset + i] += vertexOffset;
			triangles[triangleOffset + i + 1] += vertexOffset;
			triangles[triangleOffset + i + 2] += vertexOffset;

			if(reverseNormals){
				// Swapping the first two indices reverses the winding order, turning the triangle
				// to face the other way.
				tempNormal = triangles[triangleOffset + i + 1];
				triangles[triangleOffset + i + 1] = triangles[triangleOffset + i];
				triangles[triangleOffset + i] = tempNormal;
			}
		}
	}

	public override void Awake(){
		inputMeshes.Clear();
		inputTransforms.Clear();
		
		// With no inputs, base.Awake never runs and no mesh is built.
		if(inputs.Length == 0) return;
		for(int i = 0; i < inputs.Length; i ++){
			// A generator's output property may build its mesh on demand before this one writes to
			// the shared buffers.
			var generator = inputs[i].GetComponent<GeneratorBase>();
			if(generator != null){
				inputMeshes.Add(generator.output);
				// The matrix is captured here, so later moves of an input show up only after Awake
				// runs again.
				inputTransforms.Add(inputs[i].localToWorldMatrix);
			}else{
				var meshFilter = inputs[i].GetComponent<MeshFilter>();
				if(meshFilter != null){
					inputMeshes.Add(meshFilter.sharedMesh);
					inputTransforms.Add(inputs[i].localToWorldMatrix);
				}
			}
		}
		
		if(inputMeshes.Count == 0) return;
		
		base.Awake();
	}
}
