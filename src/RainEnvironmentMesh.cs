/*
 * Builds a closed spindle mesh into the inherited output. It is like a ring tube, but the first
 * and last rings collapse to a point on the axis, capping both ends. The mesh is centred on z = 0,
 * spanning -height/2 to +height/2, and neighbouring rings are joined with quads as in the cylinder
 * widget.
 */
using System.Collections.Generic;
using UnityEngine;

public class RainEnvironmentMesh : GeometricWidget
{
	[SerializeField] private int divisions = 6;
	[SerializeField] private int heightDivisions = 2;
	[SerializeField] private float radius = 1.0f;
	[SerializeField] private float height = 0f;
	[SerializeField] private bool reverseNormals;
	
	protected override void Generate()
	{
		int vcount = heightDivisions * divisions + 1;
		Vector3[] verts = new Vector3[vcount];
		Vector2[] uvs = new Vector2[vcount];
		List<int> tris = new List<int>();
		
		for(int row = 0; row < heightDivisions; row++)
		{
			float tRow = row / (heightDivisions-1f);
			for(int col = 0; col < divisions; col++)
			{
				int idx = row * divisions + col;
				
				// The end rows keep all their columns but put them on one point, so the quads next
				// to them close into cones.
				if(row == 0 || row == heightDivisions - 1)
				{
					verts[idx] = new Vector3(0, 0, height * (tRow - .5f));
				}
				else
				{
					float t = 2 * Mathf.PI * col / (divisions-1f);
					
					float sin = Mathf.Sin(t);
					float cos = Mathf.Cos(t);
					
					verts[idx] = new Vector3(sin * radius, cos * radius, height * (tRow - .5f));
				}
				// u steps by 1/divisions, so with 6 divisions it runs from 0 to 5/6 rather than
				// reaching 1.
				uvs[idx] = new Vector2((float)col/divisions, tRow);
				
				if(row > 0 && col < divisions - 1)
				{
					if(reverseNormals)
					{
						tris.Add(idx);
						tris.Add(idx-divisions);
						tris.Add(row*divisions + (col+1)%divisions);
						
						tris.Add(idx-divisions);
						tris.Add((row-1)*divisions + (col+1)%divisions);
						tris.Add(row*divisions+ (col+1)%divisions);
					}
					else
					{
						tris.Add(idx-divisions);
						tris.Add(idx);
						tris.Add(row*divisions+(col+1)%divisions);
						
						tris.Add((row-1)*divisions+(col+1)%divisions);
						tris.Add(idx-divisions);
						tris.Add(row*divisions+(col+1)%divisions);
					}
				}
			}
		}
		
		output.vertices = verts;
		output.uv = uvs;
		output.triangles = tris.ToArray();
	}
}
