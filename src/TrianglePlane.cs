/*
 * Builds a grid mesh of flat triangles with two triangles per cell, each triangle owning its own
 * three vertices, and sinks the grid into a shallow cosine bowl. Awake rebuilds the mesh and hands
 * it to a MeshFilter if there is one. Outside play mode, Update reruns Awake every frame so that
 * inspector changes show at once.
 */
using System.Collections.Generic;
using UnityEngine;

[ExecuteInEditMode]
public class TrianglePlane : MonoBehaviour {
    private Mesh mesh;

    public int cols = 10, rows = 10;

    public float yScale = 1f;

    private void Awake() {
        // Reusing the existing mesh on rebuilds avoids allocating a new mesh on every edit-mode
        // frame.
        if (mesh == null) {
            mesh = new Mesh();
        } else {
            mesh.Clear();
        }
        int cellCount = cols * rows;
        // With zero rows or columns, the mesh is left cleared or empty and is not assigned to the
        // filter.
        if (cellCount == 0) {
            return;
        }
        // The value sqrt(0.75) is the height of an equilateral triangle with side 1, so with equal
        // cols and rows every triangle is equilateral.
        float rowHeight = Mathf.Sqrt(0.75f) / rows;
        float colWidth = 1f / cols;
        List<Vector3> vertices = new List<Vector3>();
        List<Vector4> tangents = new List<Vector4>();
        List<int> triangles = new List<int>();
        for (int i = 0; i < cellCount; i++) {
            int col = i % cols;
            int row = i / cols;
            // Odd rows swap the first two indices; because odd rows also flip the triangle
            // vertically, every triangle keeps the same winding.
            if (row % 2 == 0) {
                triangles.Add(vertices.Count);
            }
            triangles.Add(vertices.Count + 1);
            if (row % 2 == 1) {
                triangles.Add(vertices.Count);
            }
            triangles.Add(vertices.Count + 2);
            // On even rows a and c lie on the row's lower edge with b at the apex above; odd rows
            // mirror this so the triangle points down.
            float z = (row + row % 2) * rowHeight;
            Vector3 a = new Vector3(col * colWidth, 0f, z);
            Vector3 b = new Vector3((col + 0.5f) * colWidth, 0f, (row + 1 - row % 2) * rowHeight);
            Vector3 c = new Vector3((col + 1f) * colWidth, 0f, z);
            // Each vertex is lowered by (2 - cos(x-0.5) - cos(z-0.5)) * yScale, so the point (0.5,
            // 0.5) stays at y = 0; for example, x = z = 0 drops by about 0.245 * yScale.
            a.y += (Mathf.Cos(a.x - 0.5f) + Mathf.Cos(a.z - 0.5f) - 2f) * yScale;
            b.y += (Mathf.Cos(b.x - 0.5f) + Mathf.Cos(b.z - 0.5f) - 2f) * yScale;
            c.y += (Mathf.Cos(c.x - 0.5f) + Mathf.Cos(c.z - 0.5f) - 2f) * yScale;
            vertices.AddRange(new Vector3[3] {
                a,
                b,
                c
            });
            // The corners get right, up and forward as tangents, with w = 0 from the
            // Vector3-to-Vector4 conversion.
            tangents.Add(Vector3.right);
            tangents.Add(Vector3.up);
            tangents.Add(Vector3.forward);
            // The second triangle is inverted and sits half a column to the right, filling the gap
            // after the first; in the last column it reaches x = 1 + 0.5/cols.
            if (row % 2 == 0) {
                triangles.Add(vertices.Count);
            }
            triangles.Add(vertices.Count + 1);
            if (row % 2 == 1) {
                triangles.Add(vertices.Count);
            }
            triangles.Add(vertices.Count + 2);
            z = (row + 1 - row % 2) * rowHeight;
            a = new Vector3((col + 1.5f) * colWidth, 0f, z);
            b = new Vector3((col + 1f) * colWidth, 0f, (row + row % 2) * rowHeight);
            c = new Vector3((col + 0.5f) * colWidth, 0f, z);
            a.y += (Mathf.Cos(a.x - 0.5f) + Mathf.Cos(a.z - 0.5f) - 2f) * yScale;
            b.y += (Mathf.Cos(b.x - 0.5f) + Mathf.Cos(b.z - 0.5f) - 2f) * yScale;
            c.y += (Mathf.Cos(c.x - 0.5f) + Mathf.Cos(c.z - 0.5f) - 2f) * yScale;
            vertices.AddRange(new Vector3[3] {
                a,
                b,
                c
            });
            tangents.Add(Vector3.right);
            tangents.Add(Vector3.up);
            tangents.Add(Vector3.forward);
        }
        // Vertices are assigned before triangles, because the mesh checks triangle indices against
        // the current vertex array.
        mesh.vertices = vertices.ToArray();
        mesh.triangles = triangles.ToArray();
        mesh.tangents = tangents.ToArray();
        MeshFilter filter = GetComponent<MeshFilter>();
        if (filter != null) {
            filter.mesh = mesh;
        }
    }

    private void Update() {
        if (!Application.isPlaying) {
            Awake();
        }
    }
}
