// Stand-in for the engine's time, random, prefs, input, audio, animation and physics (UnityEngine).
// The frame loop in Host.cs drives time, input and audio; no curves are sampled, no sound is heard.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public enum KeyCode { None = 0, Escape = 27 }
	public enum WrapMode { Default = 0, Once = 1, Loop = 2 }

	public static class Time {
		public static float deltaTime { get; internal set; }
		public static float fixedDeltaTime { get; internal set; }
		public static float realtimeSinceStartup { get; internal set; }
	}

	public static class Random {
		/// <summary>
		/// Seeded with 0, so every run draws the same sequence, unlike the engine, which seeds
		/// itself differently at startup; value here also never reaches 1, while the engine's range
		/// includes it.
		/// </summary>
		static System.Random generator = new System.Random(0);
		public static int seed { set { generator = new System.Random(value); } }
		public static float value { get { return (float)generator.NextDouble(); } }
		public static float Range(float min, float max) { return min + value * (max - min); }
		public static int Range(int min, int max) { return max > min ? generator.Next(min, max) : min; }
	}

	public static class PlayerPrefs {
		/// <summary>
		/// Held only in memory and lost when the process ends, unlike the engine, which saves them
		/// between runs.
		/// </summary>
		internal static Dictionary<string, object> prefs = new Dictionary<string, object>();
		public static int GetInt(string key, int defaultValue) { object v; return prefs.TryGetValue(key, out v) && v is int ? (int)v : defaultValue; }
		public static float GetFloat(string key, float defaultValue) { object v; return prefs.TryGetValue(key, out v) && v is float ? (float)v : defaultValue; }
		public static void SetInt(string key, int value) { prefs[key] = value; }
		public static void SetFloat(string key, float value) { prefs[key] = value; }
	}

	public static class Application {
		/// <summary>
		/// Always true here, even for edit-mode scripts, while the engine gives false outside play
		/// mode.
		/// </summary>
		public static bool isPlaying { get { return true; } }
		// The frame loop ends after this frame, with OnApplicationQuit.
		public static void Quit() { Host.quitting = true; }
	}

	public static class Input {
		public static bool GetKeyDown(KeyCode key) { return Host.keysDown.Contains(key); }
	}

	public class AudioSource : Behaviour {
		public float time;
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = true; }
	}

	public class AnimationClip : Object {
		float _length;
		/// <summary>
		/// Always 0 in this stub, since _length is never set; the engine gives the clip's duration.
		/// </summary>
		public float length { get { return _length; } }
	}

	[Serializable]
	public class AnimationState {
		internal string name;
		public float normalizedTime;
		public float speed = 1;
	}

	public class Animation : Behaviour {
		public AnimationClip clip;
		public WrapMode wrapMode;
		List<AnimationState> states = new List<AnimationState>();
		internal AnimationState playing;

		public AnimationState this[string name] { get { return states.Find(s => s.name == name); } }
		public void AddClip(AnimationClip clip, string newName) {
			if (this[newName] == null) states.Add(new AnimationState { name = newName });
		}
		// Plays the default clip from its start.
		public void Play() {
			if (clip == null) return;
			AddClip(clip, clip.name);
			playing = this[clip.name];
			playing.normalizedTime = 0;
		}
		public void Stop() { playing = null; }
	}

	// A box: the unit cube of its transform, scaled and axis aligned.
	public class Collider : Component {
		public Bounds bounds {
			get {
				Vector3 s = transform.lossyScale;
				return new Bounds(transform.position, new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z)));
			}
		}
		public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) {
			hitInfo = new RaycastHit();
			Bounds b = bounds;
			float near = float.NegativeInfinity, far = float.PositiveInfinity;
			float[] o = { ray.origin.x, ray.origin.y, ray.origin.z }, d = { ray.direction.x, ray.direction.y, ray.direction.z };
			float[] min = { b.min.x, b.min.y, b.min.z }, max = { b.max.x, b.max.y, b.max.z };
			for (int i = 0; i < 3; i++) {
				if (d[i] == 0) {
					if (o[i] < min[i] || o[i] > max[i]) return false;
					continue;
				}
				float t1 = (min[i] - o[i]) / d[i], t2 = (max[i] - o[i]) / d[i];
				near = Mathf.Max(near, Mathf.Min(t1, t2));
				far = Mathf.Min(far, Mathf.Max(t1, t2));
			}
			// A ray that starts inside the box does not hit it.
			if (near > far || near < 0 || near > maxDistance) return false;
			hitInfo.distance = near;
			hitInfo.point = ray.origin + ray.direction * near;
			return true;
		}
	}

	public static class Physics {
		// The nearest collider of the active scene along the ray.
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance) {
			hitInfo = new RaycastHit();
			bool found = false;
			Ray ray = new Ray(origin, direction);
			foreach (GameObject go in Host.objects) {
				Collider c = go.GetComponent<Collider>();
				RaycastHit hit;
				if (c == null || !go.activeInHierarchy || !c.Raycast(ray, out hit, maxDistance)) continue;
				if (!found || hit.distance < hitInfo.distance) hitInfo = hit;
				found = true;
			}
			return found;
		}
	}
}
