/*
 * Tints the vertices of every child mesh with one colour whose brightness grows with that child's
 * local scale, recomputed every frame. Awake collects the MeshFilters, gives each mesh a colour
 * array sized to its vertex count, and runs Update once.
 */
using UnityEngine;

public class VertexColorByScale : MonoBehaviour {
    public Color colorize;

    private Mesh[] instances;

    private MeshFilter[] filters;

    private Transform[] transforms;

    private void Awake() {
        filters = GetComponentsInChildren<MeshFilter>();
        instances = new Mesh[filters.Length];
        transforms = new Transform[filters.Length];
        for (int i = 0; i < filters.Length; i++) {
            instances[i] = filters[i].mesh;
            instances[i] = filters[i].sharedMesh;
            instances[i].colors = new Color[instances[i].vertexCount];
            transforms[i] = filters[i].transform;
        }
        Update();
    }

    private void Update() {
        for (int i = 0; i < instances.Length; i++) {
            // Mesh.colors returns a copy, so the filled array must be written back below.
            Color[] colors = instances[i].colors;
            // For example, a scale of (1,1,1) has sqrMagnitude 3, so the brightness is 0.75² =
            // 0.5625.
            float brightness = Mathf.Pow(transforms[i].localScale.sqrMagnitude * 0.25f, 2f);
            for (int j = 0; j < colors.Length; j++) {
                // Multiplying the Color by a float scales alpha as well as RGB.
                colors[j] = colorize * brightness;
            }
            instances[i].colors = colors;
            filters[i].mesh = instances[i];
        }
    }
}
