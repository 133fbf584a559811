/*
 * Combines the meshes of other widgets into this widget's output. Each input's vertices are moved
 * from its own space to world space and, unless local is set, on into this object's space; normals
 * and tangents are carried along by the matching transforms. Triangle indices are shifted by the
 * count of vertices already written. Each optional channel is written only if some input supplies
 * it.
 */
using UnityEngine;

/// <summary>
///	Encapsulates one or more geometric widgets to make on unified mesh
/// </summary>
public class MergeGeometry : GeometricWidget
{
	[SerializeField] private GeometricWidget[] inputs;
	[SerializeField] private bool local;
	
	protected override void Generate()
	{
		// With no inputs the output stays empty, as Awake cleared it; the same holds below when
		// the inputs hold no vertices or no triangles.
		if(inputs == null || inputs.Length == 0) return;
		
		int total_vertices = 0;
		int total_triangles = 0;
		
		int inputCount = inputs.Length;
		
		Mesh[] meshes = new Mesh[inputCount];
		Matrix4x4[] transforms = new Matrix4x4[inputCount];
		Matrix4x4[] invTransforms = new Matrix4x4[inputCount];
		
		for(int i = 0; i < inputCount; i++) {
			// GetOutput builds the input's mesh first if that widget has not yet run its Awake.
			meshes[i] = inputs[i].GetOutput();
			total_vertices += meshes[i].vertexCount;
			total_triangles += meshes[i].triangles.Length;
			transforms[i] = inputs[i].transform.localToWorldMatrix;
			invTransforms[i] = inputs[i].transform.worldToLocalMatrix;
		}
		
		Matrix4x4 localTransform = Matrix4x4.identity;
		Matrix4x4 localInvTransform = Matrix4x4.identity;
		// With local set, both matrices stay identity, so merged positions stay in world space.
		if(!local) {
			localTransform = transform.localToWorldMatrix;
			localInvTransform = transform.worldToLocalMatrix;
		}
		
		if(total_vertices == 0 || total_triangles == 0) return;
			
		Vector3[] local_positions = new Vector3[total_vertices];
		Vector2[] local_uv =        new Vector2[total_vertices];
		Vector2[] local_uv2 =       new Vector2[total_vertices];
		Vector3[] local_normals =   new Vector3[total_vertices];
		Vector4[] local_tangents =  new Vector4[total_vertices];
		Color[] local_colors =  	new Color[total_vertices];
		
		bool has_uv = false;
		bool has_uv2 = false;
		bool has_normals = false;
		bool has_tangents = false;
		bool has_colors = false;
		
		int[] local_triangles = new int[total_triangles];
		
		int vertOffset = 0;
		int triOffset = 0;
		
		for(int m = 0; m < inputCount; m++)
		{
			Vector3[] meshVerts = meshes[m].vertices;
			int meshVertCount = meshVerts.Length;
			// Normals take the inverse transpose of the positions' transform.
			Matrix4x4 normalTransform = localTransform.transpose * invTransforms[m].transpose;
			for(int v = 0; v < meshVertCount; v++)
			{
				local_positions[vertOffset+v] = localInvTransform.MultiplyPoint(transforms[m].MultiplyPoint(meshVerts[v]));
				
				// A channel is copied only when its length matches the vertex count; an input
				// lacking it leaves zeros in its slice of the merged array.
				if(meshes[m].uv != null && meshes[m].uv.Length == meshVertCount)
				{
					has_uv = true;
					local_uv[vertOffset+v] = meshes[m].uv[v];
				}
				if(meshes[m].uv2 != null && meshes[m].uv2.Length == meshVertCount)
				{
					has_uv2 = true;
					local_uv2[vertOffset+v] = meshes[m].uv2[v];
				}
				if(meshes[m].normals != null && meshes[m].normals.Length == meshVertCount)
				{
					has_normals = true;
					local_normals[vertOffset+v] = normalTransform.MultiplyVector(meshes[m].normals[v]);
				}
				if(meshes[m].tangents != null && meshes[m].tangents.Length == meshVertCount)
				{
					has_tangents = true;
					Vector4 tangent = meshes[m].tangents[v];
					// Only the direction is transformed; w, the bitangent sign, is carried over as
					// is, since the Vector3 cast leaves w at 0 before it is added.
					local_tangents[vertOffset+v] = (Vector4)localInvTransform.MultiplyVector(transforms[m].MultiplyVector(tangent)) + new Vector4(0, 0, 0, tangent.w);
				}
				if(meshes[m].colors != null && meshes[m].colors.Length == meshVertCount)
				{
					has_colors = true;
					local_colors[vertOffset+v] = meshes[m].colors[v];
				}
			}
			
			int[] meshTris = meshes[m].triangles;
			int meshTriCount = meshTris.Length;
			for(int t = 0; t < meshTriCount; t++)
			{
				// Indices are shifted past earlier inputs' vertices: if the first mesh has 4
				// vertices, the second mesh's index 0 becomes 4.
				local_triangles[triOffset+t] = (meshTris[t] + vertOffset);
			}
			
			vertOffset += meshVertCount;
			triOffset += meshTriCount;
		}
		
		output.vertices = local_positions;
		if(has_uv) output.uv = local_uv;
		if(has_uv2) output.uv2 = local_uv2;
		if(has_normals) output.normals = local_normals;
		if(has_tangents) output.tangents = local_tangents;
		if(has_colors) output.colors = local_colors;
		output.triangles = local_triangles;
	}
}
