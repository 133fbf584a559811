/*
 * Builds a cone mesh into the inherited output mesh. It has an apex vertex at the origin plus
 * heightDivisions rings of divisions vertices each, widening linearly to radius at z = height. Row
 * 0 fans triangles from the apex, and later rows add two triangles per column toward the ring
 * below. The reverseNormals branch lists the same corners in the opposite order.
 */
using System.Collections.Generic;
using UnityEngine;

public class ConeGeometry : GeometricWidget
{
	[SerializeField] private int divisions = 6;
	[SerializeField] private int heightDivisions = 1;
	[SerializeField] private float radius = 1.0f;
	[SerializeField] private float height = 1.0f;
	[SerializeField] private bool reverseNormals = false;
		
	protected override void Generate()
	{
		// One apex plus one ring per height step; with divisions 6 and heightDivisions 1 that is 7
		// vertices.
		int vcount = heightDivisions * divisions + 1;
		
		Vector3[] verts = new Vector3[vcount];
		verts[0] = new Vector3(0,0,0);
		
		Vector2[] uvs = new Vector2[vcount];
		uvs[0] = new Vector2(0.5f,0);
		
		List<int> tris = new List<int>();
		
		for(int row = 0; row < heightDivisions; row++)
		{
			// Rings start one step above the apex, so with heightDivisions 2 they sit at t 0.5 and
			// 1.0.
			float tRow = (float) (row + 1) / heightDivisions;
			float rRow = tRow*radius;
			for(int col = 0; col < divisions; col++)
			{
				int idx = row * divisions + col + 1;
				// Angles step by 2π/(divisions-1), so the last column lands back on the first
				// one's position; 6 divisions give 72° steps and let u run from 0 to 1 across the
				// seam.
				float t = 2f * Mathf.PI * col/(divisions-1);
				
				float sin = Mathf.Sin(t);
				float cos = Mathf.Cos(t);
				
				verts[idx] = new Vector3(sin * rRow, cos * rRow, height * tRow);
				uvs[idx] = new Vector2(col / (divisions-1f), tRow);
				
				if(reverseNormals && col < divisions - 1)
				{
					if(row == 0)
					{
						tris.Add(0);
						// In row 0, idx is col+1 and col stays below divisions-1 here, so this is
						// the next vertex, idx+1.
						tris.Add((idx)%divisions+1);
						tris.Add(idx);
					}
					else if(col == divisions-2)
					{
						tris.Add(idx-divisions);
						tris.Add(row*divisions+((col+2)%divisions));
						tris.Add(idx);
						
						tris.Add(idx);
						tris.Add(row*divisions+((col+2)%divisions));
						tris.Add(idx+1);
					}
					else
					{
						tris.Add(idx);
						tris.Add(idx-divisions);
						tris.Add(row*divisions+((col+2)%divisions));
						
						tris.Add(idx-divisions);
						tris.Add((row-1)*divisions+((col+2)%divisions));
						tris.Add(row*divisions+((col+2)%divisions));
					}
				}
				else
				{
					if(row == 0)
					{
						tris.Add(0);
						tris.Add(idx);
						tris.Add((idx)%divisions+1);
					}
					else if(col == divisions-2)
					{
						tris.Add(idx-divisions);
						tris.Add(idx);
						tris.Add(row*divisions+((col+2)%divisions));
						
						tris.Add(idx);
						tris.Add(idx+1);
						tris.Add(row*divisions+((col+2)%divisions));
					}
					else
					{
						tris.Add(idx);
						tris.Add(row*divisions+((col+2)%divisions));
						tris.Add(idx-divisions);
						
						tris.Add(idx-divisions);
						tris.Add(row*divisions+((col+2)%divisions));
						tris.Add((row-1)*divisions+((col+2)%divisions));
					}
				}
			}
		}
		
		output.vertices = verts;
		output.uv = uvs;
		output.triangles = tris.ToArray();
	}
}
