// Stand-in for the engine's meshes, materials, textures and cameras (UnityEngine). Meshes, materials
// and textures keep their data for real; nothing is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public enum TextureFormat { RGB24 = 3 }
	public enum FilterMode { Point, Bilinear, Trilinear }
	public enum RenderTextureFormat { ARGB32, Depth, R8 = 16 }
	public enum RenderTextureReadWrite { Default, Linear }
	public enum CameraClearFlags { Skybox = 1, SolidColor, Depth, Nothing }
	public enum DepthTextureMode { None, Depth, DepthNormals }
	public enum FogMode { Linear = 1, Exponential, ExponentialSquared }

	public sealed class Mesh : Object {
		Vector3[] _vertices = new Vector3[0], _normals = new Vector3[0];
		Vector2[] _uv = new Vector2[0], _uv2 = new Vector2[0];
		Vector4[] _tangents = new Vector4[0];
		Color[] _colors = new Color[0];
		int[] _triangles = new int[0];
		internal Bounds bounds;

		// Getters and setters copy, as the engine's do; null reads back as empty.
		static T[] Copy<T>(T[] a) { return a == null ? new T[0] : (T[])a.Clone(); }
		public Vector3[] vertices { get { return Copy(_vertices); } set { _vertices = Copy(value); } }
		public Vector2[] uv { get { return Copy(_uv); } set { _uv = Copy(value); } }
		public Vector2[] uv2 { get { return Copy(_uv2); } set { _uv2 = Copy(value); } }
		public Vector3[] normals { get { return Copy(_normals); } set { _normals = Copy(value); } }
		public Vector4[] tangents { get { return Copy(_tangents); } set { _tangents = Copy(value); } }
		public Color[] colors { get { return Copy(_colors); } set { _colors = Copy(value); } }
		public int[] triangles {
			get { return Copy(_triangles); }
			set {
				foreach (int i in value) {
					if (i < 0 || i >= _vertices.Length) throw new ArgumentException("Mesh.triangles: index " + i + " is out of bounds of " + _vertices.Length + " vertices");
				}
				// Bounds are not recalculated here, while the engine recalculates them when
				// triangles are assigned; call RecalculateBounds to get them.
				_triangles = Copy(value);
			}
		}
		public int vertexCount { get { return _vertices.Length; } }

		public void Clear() {
			_vertices = _normals = new Vector3[0];
			_uv = _uv2 = new Vector2[0];
			_tangents = new Vector4[0];
			_colors = new Color[0];
			_triangles = new int[0];
		}
		public void RecalculateBounds() {
			if (_vertices.Length == 0) { bounds = new Bounds(); return; }
			Vector3 min = _vertices[0], max = _vertices[0];
			foreach (Vector3 v in _vertices) {
				min = new Vector3(Mathf.Min(min.x, v.x), Mathf.Min(min.y, v.y), Mathf.Min(min.z, v.z));
				max = new Vector3(Mathf.Max(max.x, v.x), Mathf.Max(max.y, v.y), Mathf.Max(max.z, v.z));
			}
			bounds = new Bounds((min + max) * 0.5f, max - min);
		}
		// Each vertex gets the normalised sum of its triangles' face normals.
		public void RecalculateNormals() {
			Vector3[] n = new Vector3[_vertices.Length];
			for (int i = 0; i + 2 < _triangles.Length; i += 3) {
				int a = _triangles[i], b = _triangles[i + 1], c = _triangles[i + 2];
				Vector3 face = Vector3.Cross(_vertices[b] - _vertices[a], _vertices[c] - _vertices[a]);
				n[a] += face; n[b] += face; n[c] += face;
			}
			for (int i = 0; i < n.Length; i++) n[i] = n[i].normalized;
			_normals = n;
		}
		internal Mesh Instance() { Mesh m = (Mesh)MemberwiseClone(); m.name = name + " Instance"; return m; }
	}

	public sealed class MeshFilter : Component {
		public Mesh sharedMesh;
		[NonSerialized] Mesh instance;
		// The first read gives this filter its own copy of the shared mesh.
		public Mesh mesh {
			get {
				if (instance == null || sharedMesh != instance) sharedMesh = instance = sharedMesh == null ? new Mesh() : sharedMesh.Instance();
				return instance;
			}
			set { sharedMesh = instance = value; }
		}
	}

	public class Renderer : Component {
		public Material sharedMaterial;
		[NonSerialized] Material instance;
		public Material material {
			get {
				if (instance == null || sharedMaterial != instance) sharedMaterial = instance = new Material(sharedMaterial);
				return instance;
			}
		}
	}

	public class Shader : Object { }

	public class Material : Object {
		internal Dictionary<string, object> values = new Dictionary<string, object>();
		public Shader shader;
		public Material(Shader shader) { this.shader = shader; }
		internal Material(Material source) {
			if (source == null) return;
			shader = source.shader;
			values = new Dictionary<string, object>(source.values);
		}
		public Texture mainTexture { get { object t; values.TryGetValue("_MainTex", out t); return t as Texture; } set { SetTexture("_MainTex", value); } }
		public void SetFloat(string name, float value) { values[name] = value; }
		public void SetVector(string name, Vector4 value) { values[name] = value; }
		public void SetColor(string name, Color value) { values[name] = (Vector4)value; }
		public void SetTexture(string name, Texture value) { values[name] = value; }
		public Vector4 GetVector(string name) {
			object v;
			return values.TryGetValue(name, out v) && v is Vector4 ? (Vector4)v : Vector4.zero;
		}
	}

	public class Texture : Object {
		public int anisoLevel = 1;
		public FilterMode filterMode = FilterMode.Bilinear;
	}

	public class Texture2D : Texture {
		internal Color[] pixels;
		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGB24, true, false) { }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap, bool linear) {
			// Format, mipmap and linear are ignored, and no width or height is kept; only the
			// pixel count is fixed.
			pixels = new Color[width * height];
		}
		public void SetPixels(Color[] colors) {
			if (colors.Length != pixels.Length) throw new ArgumentException("Texture2D.SetPixels: wrong number of pixels");
			pixels = (Color[])colors.Clone();
		}
		/// <summary>
		/// Does nothing here, while the engine uploads the pixels to the GPU.
		/// </summary>
		public void Apply() { }
	}

	public class RenderTexture : Texture {
		/// <summary>
		/// Both constructors ignore every argument here, while the engine sizes and formats the
		/// texture from them.
		/// </summary>
		public RenderTexture(int width, int height, int depth) { }
		public RenderTexture(int width, int height, int depth, RenderTextureFormat format, RenderTextureReadWrite readWrite) { }
	}

	public class MovieTexture : Texture {
		public bool loop;
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}

	public class Camera : Behaviour {
		public RenderTexture targetTexture;
		public float orthographicSize = 5, farClipPlane = 1000;
		public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
		public Color backgroundColor;
		public DepthTextureMode depthTextureMode;
		internal Shader replacementShader;
		internal string replacementTag;

		// The first enabled camera of the active scene.
		public static Camera main {
			// The camera tag is not checked here; the engine's Camera.main takes an enabled camera
			// tagged MainCamera.
			get {
				foreach (GameObject go in Host.objects) {
					Camera c = go.GetComponent<Camera>();
					if (c != null && c.enabled && go.activeInHierarchy) return c;
				}
				return null;
			}
		}
		public void SetReplacementShader(Shader shader, string replacementTag) {
			replacementShader = shader;
			this.replacementTag = replacementTag;
		}
		public void Render() { }
	}

	public class Light : Behaviour {
		public Color color = Color.white;
	}

	public static class Graphics {
		/// <summary>
		/// Leaves dest unchanged here, while the engine draws source into it through mat.
		/// </summary>
		public static void Blit(Texture source, RenderTexture dest, Material mat) { }
	}

	public static class Gizmos {
		public static void DrawWireSphere(Vector3 center, float radius) { }
	}

	public static class RenderSettings {
		public static bool fog;
		public static Color fogColor;
		public static FogMode fogMode;
		public static float fogDensity, fogStartDistance, fogEndDistance;
	}

	public struct GradientColorKey {
		public Color color;
		public float time;
		public GradientColorKey(Color col, float time) { color = col; this.time = time; }
	}

	public struct GradientAlphaKey {
		public float alpha, time;
		public GradientAlphaKey(float alpha, float time) { this.alpha = alpha; this.time = time; }
	}

	[Serializable]
	public class Gradient {
		GradientColorKey[] colorKeys = { new GradientColorKey(Color.white, 0) };
		GradientAlphaKey[] alphaKeys = { new GradientAlphaKey(1, 0) };

		public void SetKeys(GradientColorKey[] colorKeys, GradientAlphaKey[] alphaKeys) {
			this.colorKeys = colorKeys;
			this.alphaKeys = alphaKeys;
		}
		// Linear between the keys, held before the first and after the last.
		public Color Evaluate(float time) {
			Color c = Sample(colorKeys, time, k => k.time, k => k.color);
			c.a = Sample(alphaKeys, time, k => k.time, k => new Vector4(k.alpha, 0, 0, 0)).x;
			return c;
		}
		static Vector4 Sample<T>(T[] keys, float time, Func<T, float> at, Func<T, Vector4> value) {
			int i = 0;
			while (i < keys.Length && at(keys[i]) < time) i++;
			if (i == 0 || i == keys.Length) return value(keys[Math.Max(0, i - 1)]);
			float t = (time - at(keys[i - 1])) / (at(keys[i]) - at(keys[i - 1]));
			return value(keys[i - 1]) * (1 - t) + value(keys[i]) * t;
		}
	}
}
