/*
 * Builds an open cylinder tube into the inherited output mesh. It has heightDivisions rings of
 * divisions vertices at a fixed radius, spread evenly from z = 0 to z = height, and joins each
 * pair of neighbouring rings with quads.
 */
using UnityEngine;
using System.Collections.Generic;

public class CylinderGeometry : GeometricWidget
{
	[SerializeField] private int divisions = 6;
	[SerializeField] private int heightDivisions = 2;
	[SerializeField] private float radius = 1.0f;
	[SerializeField] private float height = 0f;
	[SerializeField] private bool reverseNormals = false;
		
	protected override void Generate()
	{
		int vcount = heightDivisions * divisions + 1;
		Vector3[] verts = new Vector3[vcount];
		Vector2[] uvs = new Vector2[vcount];
		List<int> tris = new List<int>();
		
		for(int row = 0; row < heightDivisions; row++)
		{
			// Rings run from t 0 at row 0 to t 1 at the last row; with 3 rows, t is 0, 0.5 and 1.
			float tRow = row / (heightDivisions-1f);
			for(int col = 0; col < divisions; col++)
			{
				int idx = row * divisions + col;
				
				float t = 2 * Mathf.PI * col / (divisions-1f);
				
				float sin = Mathf.Sin(t);
				float cos = Mathf.Cos(t);
				
				verts[idx] = new Vector3(sin * radius, cos * radius, height * tRow);
				uvs[idx] = new Vector2(col/(divisions-1f), tRow);
				
				// Each vertex above the first ring closes the quad to its right with the ring
				// below, except in the last column, whose position repeats column 0.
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
