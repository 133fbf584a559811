/*
 * Tests for the mesh generators and copiers: each component is added to a fresh object with a
 * MeshFilter and woken, and the resulting sharedMesh is checked. The expected vertex positions,
 * counts and index lists are worked out from the sizes passed in, and FaceNormal compares
 * windings. Copier tests cover how inputs are chosen, offsets, mirroring and seeded palette tints.
 * Merge and Combine tests check index offsets and the move into the target object's space or world
 * space.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class GeometryTests : Scene {
	/// <summary>
	/// Adds T with the given field pairs to an object at position, wakes it, and returns whatever
	/// mesh the component left on the filter.
	/// </summary>
	static Mesh Built<T>(string name, Vector3 position, params object[] fields) where T : Component {
		GameObject go = Make(name, position);
		MeshFilter filter = go.AddComponent<MeshFilter>();
		Add<T>(go, fields);
		Wake(go);
		return filter.sharedMesh;
	}

	[Fact]
	public void PrimitivesFollowTheirVertexAndTriangleLayout() {
		Mesh cone = Built<ConeGeometry>("Cone", Vector3.zero, "divisions", 6, "heightDivisions", 2, "radius", 2f, "height", 3f);
		// One vertex at the origin plus two rings of six gives 13. The indices are a 6-triangle
		// fan plus 6 divisions × 6 for one band of quads.
		Assert.Equal(13, cone.vertexCount);
		Assert.Equal(6 * 3 + 6 * 6, cone.triangles.Length);
		Near(Vector3.zero, cone.vertices[0]);
		// The cone widens along z: the ring at z 1.5 has radius 1 and the ring at z 3 has radius
		// 2.
		Near(new Vector3(0, 1, 1.5f), cone.vertices[1]);
		Near(new Vector3(0, 2, 3), cone.vertices[7]);

		Mesh cylinder = Built<CylinderGeometry>("Cylinder", Vector3.zero, "divisions", 6, "heightDivisions", 3, "height", 4f, "flip_uv_y", true);
		Assert.Equal(19, cylinder.vertexCount);
		Assert.Equal(2 * 5 * 6, cylinder.triangles.Length);
		// With height 4 and 3 height divisions, the rings sit at z 0, 2 and 4. Index 6 starts the
		// middle ring, whose v is 0.5.
		Near(new Vector3(0, 1, 2), cylinder.vertices[6]);
		Assert.Equal(new Vector2(0, 0.5f), cylinder.uv[6]);
		// flip_uv_y makes the first ring's v equal 1.
		Assert.Equal(new Vector2(0, 1), cylinder.uv[0]);
		Assert.Equal(1, cylinder.uv[5].x);

		Mesh rain = Built<RainEnvironmentMesh>("Rain", Vector3.zero, "divisions", 6, "heightDivisions", 3, "height", 10f);
		// The rain mesh is centred on the origin, so height 10 runs from z −5 to 5.
		Near(new Vector3(0, 0, -5), rain.vertices[3]);
		Near(new Vector3(0, 1, 0), rain.vertices[6]);
		Near(new Vector3(0, 0, 5), rain.vertices[15]);
	}

	[Fact]
	public void ReversedNormalsFlipTheWinding() {
		Mesh outward = Built<CylinderGeometry>("Out", Vector3.zero, "divisions", 8, "heightDivisions", 2, "height", 1f);
		Mesh inward = Built<CylinderGeometry>("In", Vector3.zero, "divisions", 8, "heightDivisions", 2, "height", 1f, "reverseNormals", true);
		for (int t = 0; t < outward.triangles.Length / 3; t++) {
			// Every triangle of the reversed mesh faces exactly opposite its counterpart.
			Near(-FaceNormal(outward, t), FaceNormal(inward, t));
		}
		Assert.True(FaceNormal(outward, 0).y > 0);
	}

	[Fact]
	public void MergeGeometryJoinsInputsWithOffsetIndices() {
		GameObject a = Make("A"), b = Make("B", new Vector3(5, 0, 0));
		ConeGeometry coneA = Add<ConeGeometry>(a), coneB = Add<ConeGeometry>(b, "divisions", 4);
		Wake(a);
		Wake(b);
		Mesh merged = Built<MergeGeometry>("Merged", new Vector3(1, 0, 0), "inputs", new GeometricWidget[] { coneA, coneB });
		// A default cone has 7 vertices and the 4-division cone has 5.
		Assert.Equal(7 + 5, merged.vertexCount);
		// Positions are moved into the merge object's space: the origin becomes −1 on x, and x 5
		// becomes 4.
		Near(new Vector3(-1, 0, 0), merged.vertices[0]);
		Near(new Vector3(4, 0, 0), merged.vertices[7]);
		// The second input's indices are shifted by the 7 vertices that come before it.
		Assert.Equal(coneB.GetOutput().triangles.Select(i => i + 7), merged.triangles.Skip(coneA.GetOutput().triangles.Length));

		// A rotated input's normals and tangents turn with it, and tangents keep their handedness.
		GameObject turned = Make("Turned");
		turned.transform.rotation = Quaternion.Euler(0, 0, 90);
		ConeGeometry cone = Add<ConeGeometry>(turned, "divisions", 4);
		Wake(turned);
		cone.GetOutput().normals = Enumerable.Repeat(Vector3.up, 5).ToArray();
		cone.GetOutput().tangents = Enumerable.Repeat(new Vector4(1, 0, 0, -1), 5).ToArray();
		Mesh rotated = Built<MergeGeometry>("Rotated", Vector3.zero, "inputs", new GeometricWidget[] { cone });
		// A 90° turn about z takes up (0,1,0) to (−1,0,0) and x (1,0,0) to (0,1,0).
		Near(new Vector3(-1, 0, 0), rotated.normals[0]);
		Near(new Vector3(0, 1, 0), rotated.tangents[0]);
		Assert.Equal(-1, rotated.tangents[0].w);
	}

	[Fact]
	public void CopiersPlaceCopiesAndReverseMirroredOnes() {
		Mesh triangle = Triangle();
		triangle.tangents = Enumerable.Repeat(new Vector4(1, 0, 0, -1), 3).ToArray();
		GameObject parent = Make("Children");
		Make("Plain", parent.transform).transform.localPosition = new Vector3(0, 0, 2);
		Make("Mirrored", parent.transform).transform.localScale = new Vector3(-1, 1, 1);
		MeshFilter children = parent.AddComponent<MeshFilter>();
		Add<CopyToChildren>(parent, "directInput", triangle);
		Wake(parent);
		Assert.Equal(6, children.sharedMesh.vertexCount);
		// The plain child at z 2 moves triangle vertex (0,1,0) to (0,1,2).
		Near(new Vector3(0, 1, 2), children.sharedMesh.vertices[1]);
		Near(new Vector3(-1, 0, 0), children.sharedMesh.vertices[5]);
		// The mirrored copy must keep the same facing as the plain one, so its winding is
		// reversed.
		Near(FaceNormal(children.sharedMesh, 0), FaceNormal(children.sharedMesh, 1));
		Assert.All(children.sharedMesh.tangents, t => Assert.Equal(-1, t.w));

		GameObject source = Wake(Make("Source"));
		source.AddComponent<MeshFilter>().sharedMesh = triangle;
		Mesh steps = Built<CumulativeCopier>("Steps", Vector3.zero, "alternateInput", source.GetComponent<MeshFilter>(), "count", 3, "translate", new Vector3(0, 0, 2), "startStepped", true);
		// With startStepped, the first copy is already moved by one step, so the copies sit at z
		// 2, 4 and 6 and not at 0, 2 and 4.
		Assert.Equal(new[] { 2f, 4f, 6f }, new[] { 0, 3, 6 }.Select(i => steps.vertices[i].z));

		Mesh jittered = Built<ExtendedCumulativeCopier>("Jitter", Vector3.zero, "alternateInput", source.GetComponent<MeshFilter>(), "count", 2, "translate", new Vector3(0, 0, 2),
			"initialtranslate", new Vector3(1, 0, 0), "randomtranslate", new Vector3(0.5f, 0, 0), "seed", 4);
		// Reseeding with the component's seed replays the jitter that should offset the first copy
		// along x.
		Random.seed = 4;
		float jitter = (Random.value * 2 - 1) * 0.5f;
		Near(new Vector3(1 + jitter, 0, 0), jittered.vertices[0]);
		Assert.Equal(2f, jittered.vertices[3].z);
	}

	[Fact]
	public void CopierInputIsDirectMeshThenGeneratorThenMeshFilter() {
		GameObject sheet = Make("Sheet");
		IronSheet generator = Add<IronSheet>(sheet, "divisions", 2);
		Wake(sheet);
		GameObject source = Wake(Make("Source"));
		source.AddComponent<MeshFilter>().sharedMesh = Triangle();
		Mesh direct = new Mesh();
		direct.vertices = new Vector3[5];
		direct.triangles = new[] { 0, 1, 2 };
		object[] inputs = { "directInput", direct, "alternateInput2", generator, "alternateInput", source.GetComponent<MeshFilter>() };
		// A direct mesh wins over everything else (5 vertices). Without it the generator is used
		// (4 vertices), then the MeshFilter (3). With no input the mesh is null.
		Assert.Equal(5, Built<CumulativeCopier>("All", Vector3.zero, inputs).vertexCount);
		Assert.Equal(4, Built<CumulativeCopier>("NoDirect", Vector3.zero, inputs.Skip(2).ToArray()).vertexCount);
		Assert.Equal(3, Built<CumulativeCopier>("FilterOnly", Vector3.zero, inputs.Skip(4).ToArray()).vertexCount);
		Assert.Null(Built<CumulativeCopier>("None", Vector3.zero));
	}

	[Fact]
	public void CumulativeMirroringAlternatesTheWinding() {
		Mesh steps = Built<CumulativeCopier>("Mirror", Vector3.zero, "directInput", Triangle(), "count", 3, "scale", new Vector3(-1, 1, 1));
		Vector3 first = FaceNormal(steps, 0);
		Near(first, FaceNormal(steps, 1));
		Near(first, FaceNormal(steps, 2));
		// Each step multiplies the scale by x −1, so every second copy is mirrored. Its indices
		// are written as 4,3,5 to keep all faces pointing the same way.
		Assert.Equal(new[] { 0, 1, 2, 4, 3, 5, 6, 7, 8 }, steps.triangles);
	}

	// Each copy carries one tint, blended between neighbouring palette colours, the same for the same seed.
	static void AssertPaletteTints(Mesh mesh) {
		Color[] colors = mesh.colors;
		for (int copy = 0; copy < mesh.vertexCount / 3; copy++) {
			Color c = colors[copy * 3];
			Assert.Equal(c, colors[copy * 3 + 2]);
			Near(1, c.r + c.b);
			Assert.Equal(0, c.g);
		}
		Assert.NotEqual(colors[0], colors[3]);
	}
	static readonly Color[] palette = { new Color(1, 0, 0), new Color(0, 0, 1) };

	[Fact]
	public void ColorizeCopyToChildrenTintsEachCopy() {
		Mesh[] meshes = new Mesh[2];
		for (int i = 0; i < 2; i++) {
			GameObject parent = Make("Children");
			for (int c = 0; c < 3; c++) Make("Child", parent.transform).transform.localPosition = new Vector3(c, 0, 0);
			MeshFilter filter = parent.AddComponent<MeshFilter>();
			Add<ColorizeCopyToChildren>(parent, "directInput", Triangle(), "paletteSeed", 3, "palette", palette);
			Wake(parent);
			// Changing the global seed between builds shows that the tints depend only on
			// paletteSeed.
			Random.seed = 99;
			meshes[i] = filter.sharedMesh;
		}
		Assert.Equal(9, meshes[0].vertexCount);
		AssertPaletteTints(meshes[0]);
		Assert.Equal(meshes[0].colors, meshes[1].colors);
	}

	[Fact]
	public void ColorizeCumulativeCopiersTintEachCopy() {
		object[] fields = { "directInput", Triangle(), "count", 4, "translate", new Vector3(0, 0, 1), "paletteSeed", 5, "palette", palette };
		Mesh first = Built<ColorizeCumulativeCopier>("A", Vector3.zero, fields);
		Random.seed = 99;
		Mesh again = Built<ColorizeCumulativeCopier>("B", Vector3.zero, fields);
		AssertPaletteTints(first);
		Assert.Equal(first.colors, again.colors);
		// Without startStepped the copies start at z 0, so copy 3 (vertex 9) sits at z 3.
		Near(3, first.vertices[9].z);
		Mesh extended = Built<ExtendedColorizeCumulativeCopier>("C", Vector3.zero, fields);
		AssertPaletteTints(extended);
	}

	[Fact]
	public void CombineJoinsGeneratorAndMeshFilterInputsInWorldSpace() {
		GameObject sheet = Make("Sheet", new Vector3(0, 10, 0));
		Add<IronSheet>(sheet, "divisions", 2);
		Wake(sheet);
		GameObject plain = Wake(Make("Plain", new Vector3(3, 0, 0)));
		Mesh triangle = Triangle();
		triangle.tangents = Enumerable.Repeat(new Vector4(1, 0, 0, -1), 3).ToArray();
		plain.AddComponent<MeshFilter>().sharedMesh = triangle;
		Mesh combined = Built<Combine>("Combined", Vector3.zero, "inputs", new[] { sheet.transform, plain.transform });
		Assert.Equal(7, combined.vertexCount);
		// The sheet sits 10 up, so its corner (−1,−1,0) lands at (−1,9,0) in world space.
		Near(new Vector3(-1, 9, 0), combined.vertices[0]);
		Near(new Vector3(3, 1, 0), combined.vertices[5]);
		// The sheet's two triangles take the first six indices, and the triangle's indices are
		// shifted by the sheet's 4 vertices.
		Assert.Equal(new[] { 4, 5, 6 }, combined.triangles.Skip(6));
		Assert.All(combined.tangents.Skip(4), t => Assert.Equal(-1, t.w));
	}

	[Fact]
	public void IronSheetBuildsAColouredWavedStrip() {
		Color start = new Color(1, 0, 0), end = new Color(0, 1, 0);
		Mesh sheet = Built<IronSheet>("Sheet", Vector3.zero, "divisions", 5, "startColor", start, "endColor", end, "amplitude", 0.5f, "waveCount", 0.25f, "automaticNormals", true);
		// Five columns of two vertices give 10 vertices and 4 quads.
		Assert.Equal(10, sheet.vertexCount);
		Assert.Equal(4 * 6, sheet.triangles.Length);
		Assert.Equal(new[] { start, end }, sheet.colors.Take(2));
		Near(new Vector3(1, 1, 0.5f), sheet.vertices[9]);
		// The wave values fit z = amplitude × sin(2π × waveCount × column / 4). Column 1 gives
		// sin(π/8) and the last column gives sin(π/2) = 1, which is 0.5.
		Near(new Vector3(-0.5f, 1, 0.5f * Mathf.Sin(Mathf.PI / 8)), sheet.vertices[3]);
		Assert.Equal(10, sheet.normals.Length);
	}

	[Fact]
	public void TrianglePlaneBuildsABowlOfRowsTimesColsTimesTwoTriangles() {
		GameObject go = Make("Plane");
		MeshFilter filter = go.AddComponent<MeshFilter>();
		Add<TrianglePlane>(go, "rows", 4, "cols", 3);
		Wake(go);
		Mesh plane = filter.sharedMesh;
		// 4 rows × 3 columns × 2 triangles × 3 indices.
		Assert.Equal(4 * 3 * 2 * 3, plane.triangles.Length);
		Assert.Equal(plane.vertexCount, plane.tangents.Length);
		// The one vertex at the centre of x and z lies below the highest rim vertex, and no vertex
		// rises above 0, so the plane forms a bowl.
		float rim = plane.vertices.Where(v => v.x == 0 && v.z == 0).Single().y;
		Assert.True(rim < plane.vertices.Max(v => v.y));
		Assert.True(plane.vertices.All(v => v.y <= 0));
	}
}
