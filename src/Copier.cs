/*
 * Abstract base for generators that place many copies of one source mesh. Awake picks the source
 * in priority order (the direct mesh, then another generator's output, then a MeshFilter's shared
 * mesh) and then lets base.Awake call the subclass's Generate, which calls Append once per copy.
 * Append merges each copy into the shared buffers, filling missing attributes and renormalizing
 * transformed normals and tangents.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public abstract class Copier : GeneratorBase {
	[SerializeField] Mesh directInput;
	[SerializeField] MeshFilter alternateInput;
	[SerializeField] GeneratorBase alternateInput2;

	/// <summary>
	/// Together with _output, lets repeat Awake calls skip rebuilding once a mesh exists.
	/// </summary>
	Boolean isInitialized;
	
	protected virtual void Append(Mesh mesh, Matrix4x4 localToWorldMatrix, Boolean reverseNormals = false){
		var localToWorldMatrixNormal = localToWorldMatrix.inverse.transpose;
		var meshVertexCount = mesh.vertexCount;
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
			// Scaling changes normal length; a uniform scale of 2 gives an inverse transpose that
			// halves it, and normalizing restores length 1.
			normals[vertexOffset + i] = localToWorldMatrixNormal.MultiplyVector(normals[vertexOffset + i]).normalized;
			// Only the transformed direction is normalized; w is added afterwards, so the tangent
			// keeps its original handedness value.
			tangents[vertexOffset + i] = (Vector4)localToWorldMatrix.MultiplyVector(tangents[vertexOffset + i]).normalized + new Vector4(0, 0, 0, tangents[vertexOffset + i].w);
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
				tempNormal = triangles[triangleOffset + i + 1];
				triangles[triangleOffset + i + 1] = triangles[triangleOffset + i];
				triangles[triangleOffset + i] = tempNormal;
			}
		}
	}
	
	public override void Awake (){
		if(isInitialized && _output != null) return;

		isInitialized = true;
		
		inputMesh = directInput;
		if(inputMesh == null){
			if(alternateInput2 != null){
				// Reading output can run the other generator's Awake, which fills and clears the
				// shared buffers before this generator's Generate starts writing.
				inputMesh = alternateInput2.output;
			}else if(alternateInput != null){
				inputMesh = alternateInput.sharedMesh;
			}
		}
		// Without a source mesh nothing is generated and base.Awake is skipped.
		if(inputMesh == null) return;

		base.Awake();
	}
}
