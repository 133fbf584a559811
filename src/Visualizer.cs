/*
 * Draws a trail as a mesh of small cubes: each of the POINTCOUNT points has FOLLOWERS cubes, the
 * first on the point and the rest trailing behind it with growing lag. Awake builds the mesh
 * topology, sizes and colors once. Update samples points from one state, or from a blend of two
 * neighbouring states chosen by stateBlender, and then moves only the vertex positions. Each
 * cube's per-corner size lives in the normals, while its eight positions are kept equal.
 */
using UnityEngine;
[ExecuteInEditMode]
public class Visualizer : MonoBehaviour
{
	public LavaParticleBase[] states = new LavaParticleBase[0];
	/// <summary>
	/// The integer part picks a state index and the fractional part blends it with the next; 1.25
	/// gives a quarter of the way from states[1] to states[2].
	/// </summary>
	public float stateBlender;
	public float smoothSpeed = 10f;
	public Gradient gradient;
	public Vector2 sizeRange = Vector2.one;
	/// <summary>
	/// Cubes per point; this must be at least 2, since the size fraction divides by FOLLOWERS - 1.
	/// </summary>
	public int FOLLOWERS = 5;
	private Mesh mesh;
	private Vector3[] currentPoints;
	private Vector3[] tmp0;
	private Vector3[] tmp1;
	private bool followersPlaced;
	private bool isInitialized;
	public void Awake()
	{
		// Later calls return at once; the flag is a private unserialized field, so it resets when
		// the object is reloaded.
		if (isInitialized)
		{
			return;
		}
		isInitialized = true;
		if (mesh == null)
		{
			mesh = new Mesh();
		}
		else
		{
			mesh.Clear();
		}
		MeshFilter filter = GetComponent<MeshFilter>();
		if (filter != null)
		{
			filter.sharedMesh = mesh;
		}
		Vector3[] corners = new Vector3[8]
		{
			new Vector3(-1f, -1f, -1f),
			new Vector3(1f, -1f, -1f),
			new Vector3(1f, 1f, -1f),
			new Vector3(-1f, 1f, -1f),
			new Vector3(-1f, -1f, 1f),
			new Vector3(1f, -1f, 1f),
			new Vector3(1f, 1f, 1f),
			new Vector3(-1f, 1f, 1f)
		};
		int[] cubeIndices = new int[36]
		{
			0,
			2,
			1,
			0,
			3,
			2,
			1,
			4,
			0,
			1,
			5,
			4,
			5,
			7,
			4,
			5,
			6,
			7,
			1,
			6,
			5,
			1,
			2,
			6,
			4,
			3,
			0,
			4,
			7,
			3,
			3,
			6,
			2,
			3,
			7,
			6
		};
		currentPoints = new Vector3[LavaParticleBase.POINTCOUNT];
		tmp0 = new Vector3[LavaParticleBase.POINTCOUNT];
		tmp1 = new Vector3[LavaParticleBase.POINTCOUNT];
		// Buffers are sized per cube: with 42 points and 5 followers, the mesh has 1680 vertices
		// and 7560 indices.
		Vector3[] vertices = new Vector3[FOLLOWERS * 8 * LavaParticleBase.POINTCOUNT];
		Vector3[] offsets = new Vector3[FOLLOWERS * 8 * LavaParticleBase.POINTCOUNT];
		Color[] colors = new Color[FOLLOWERS * 8 * LavaParticleBase.POINTCOUNT];
		int[] triangles = new int[FOLLOWERS * 36 * LavaParticleBase.POINTCOUNT];
		for (int i = 0; i < LavaParticleBase.POINTCOUNT; i++)
		{
			for (int j = 0; j < FOLLOWERS; j++)
			{
				// Cubes are laid out point by point, with followers inside each point; point 2,
				// follower 3 starts at vertex (2*5+3)*8 = 104.
				int vertexBase = (i * FOLLOWERS + j) * 8;
				// fraction goes from 0 at the leading cube to 1 at the last, and picks both the
				// size along sizeRange and the gradient color.
				float fraction = j / (FOLLOWERS - 1f);
				for (int k = 0; k < 8; k++)
				{
					offsets[vertexBase + k] = corners[k] * ((sizeRange.y - sizeRange.x) * fraction + sizeRange.x);
					colors[vertexBase + k] = gradient.Evaluate(fraction);
				}
				for (int l = 0; l < 36; l++)
				{
					triangles[(i * FOLLOWERS + j) * 36 + l] = cubeIndices[l] + vertexBase;
				}
			}
		}
		mesh.vertices = vertices;
		mesh.colors = colors;
		mesh.triangles = triangles;
		mesh.RecalculateBounds();
		// Normals are set after RecalculateBounds, so the bounds come from the positions alone,
		// which all start at the origin.
		mesh.normals = offsets;
	}
	private void Update()
	{
		if (states == null || states.Length == 0)
		{
			return;
		}
		if (mesh == null || tmp0 == null || tmp1 == null)
		{
			Awake();
		}
		int state = (int)stateBlender;
		// At or past the last index, or below zero, a single state is used without blending.
		// Truncation sends values between -1 and 0 to the blend branch, where Vector3.Lerp clamps
		// t and yields states[0].
		if (state >= states.Length - 1)
		{
			states[states.Length - 1].GetPoints(ref currentPoints);
		}
		else if (state < 0)
		{
			states[0].GetPoints(ref currentPoints);
		}
		else
		{
			float t = stateBlender - state;
			states[state].GetPoints(ref tmp0);
			states[state + 1].GetPoints(ref tmp1);
			for (int i = 0; i < LavaParticleBase.POINTCOUNT; i++)
			{
				currentPoints[i] = Vector3.Lerp(tmp0[i], tmp1[i], t);
			}
		}
		Vector3[] vertices = mesh.vertices;
		// The loops run backward, so each follower reads last frame's position of the cube ahead
		// before that cube moves, keeping each cube one step behind the one before it.
		for (int point = LavaParticleBase.POINTCOUNT - 1; point >= 0; point--)
		{
			for (int follower = FOLLOWERS - 1; follower >= 0; follower--)
			{
				for (int corner = 7; corner >= 0; corner--)
				{
					int vertex = (point * FOLLOWERS + follower) * 8 + corner;
					if (follower == 0)
					{
						vertices[vertex] = currentPoints[point];
					}
					else if (!followersPlaced)
					{
						// On the first frame, every cube starts on its point instead of trailing
						// in from the origin.
						vertices[vertex] = currentPoints[point];
					}
					else
					{
						// vertex - 8 is the same corner of the cube ahead; with smoothSpeed 10 at
						// 60 frames per second, each cube closes about a sixth of the gap per
						// frame.
						vertices[vertex] = Vector3.Lerp(vertices[vertex], vertices[vertex - 8], Time.deltaTime * smoothSpeed);
					}
				}
			}
		}
		followersPlaced = true;
		mesh.vertices = vertices;
		mesh.RecalculateBounds();
	}
}
