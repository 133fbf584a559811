// Stand-in for the engine's player loop (UnityEngine): the host's part, not an engine API.
// The player program and the tests build a scene, fill serialized fields with Set/New (the engine's
// scene loader would), press keys and step frames; the life cycle calls reach the scripts by name.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;

namespace UnityEngine {
	public static class Host {
		internal static List<GameObject> objects = new List<GameObject>();
		static List<Object> pendingDestroy = new List<Object>();
		static List<KeyCode> pressed = new List<KeyCode>();
		internal static List<KeyCode> keysDown = new List<KeyCode>();
		internal static bool quitting;
		static RenderTexture screenSource = new RenderTexture(1, 1, 0), screen = new RenderTexture(1, 1, 0);
		const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		// One frame of deltaTime seconds; false once the demo has quit.
		public static bool Step(float deltaTime) {
			Time.deltaTime = Time.fixedDeltaTime = deltaTime;
			Time.realtimeSinceStartup += deltaTime;
			keysDown = pressed;
			pressed = new List<KeyCode>();
			List<Component> all = new List<Component>();
			foreach (GameObject go in objects.ToArray()) {
				if (go.activeInHierarchy) all.AddRange(go.components);
			}
			foreach (Component c in all) {
				AudioSource a = c as AudioSource;
				if (a != null && a.isPlaying) a.time += deltaTime;
			}
			foreach (Component c in all) {
				MonoBehaviour b = c as MonoBehaviour;
				if (b != null && !b.started && Running(b)) {
					b.started = true;
					Call(b, "Start");
				}
			}
			foreach (string message in new[] { "FixedUpdate", "Update" }) {
				foreach (Component c in all) {
					MonoBehaviour b = c as MonoBehaviour;
					if (b != null && Running(b)) Call(b, message);
				}
			}
			foreach (Component c in all) {
				Camera cam = c as Camera;
				if (cam == null || !Running(cam)) continue;
				foreach (Component effect in cam.gameObject.components.ToArray()) {
					MonoBehaviour b = effect as MonoBehaviour;
					if (b != null && Running(b)) Call(b, "OnRenderImage", screenSource, screen);
				}
			}
			Flush();
			if (!quitting) return true;
			foreach (GameObject go in objects.ToArray()) {
				foreach (Component c in go.components.ToArray()) {
					MonoBehaviour b = c as MonoBehaviour;
					if (b != null && b.awoken) Call(b, "OnApplicationQuit");
				}
			}
			return false;
		}

		static bool Running(Behaviour b) { return !b.destroyed && b.enabled && b.gameObject.activeInHierarchy; }

		// Destroys every object and clears time, prefs and input, so that a test starts afresh.
		public static void Reset() {
			foreach (GameObject go in objects.ToArray()) {
				if (go.transform.parent == null) Destroy(go);
			}
			Flush();
			objects.Clear();
			pressed.Clear();
			keysDown.Clear();
			quitting = false;
			Time.deltaTime = Time.fixedDeltaTime = Time.realtimeSinceStartup = 0;
			PlayerPrefs.prefs.Clear();
		}

		// The key counts as pressed in the next frame.
		public static void Press(KeyCode key) { pressed.Add(key); }

		// Sets fields by name and value pairs, private and inherited ones too; an object[] fills an
		// array or list field, a string or int an enum field.
		public static T Set<T>(T target, params object[] namesAndValues) {
			for (int i = 0; i < namesAndValues.Length; i += 2) {
				FieldInfo f = null;
				for (Type t = target.GetType(); f == null && t != null; t = t.BaseType) {
					f = t.GetField((string)namesAndValues[i], Members);
				}
				if (f == null) throw new ArgumentException("no field " + namesAndValues[i] + " on " + target.GetType());
				f.SetValue(target, Convert(namesAndValues[i + 1], f.FieldType));
			}
			return target;
		}

		// An instance of a nested type that only the scene loader can make, with its fields set.
		public static object New(Type owner, string nestedType, params object[] namesAndValues) {
			Type t = owner.GetNestedType(nestedType, BindingFlags.Public | BindingFlags.NonPublic);
			return Set(Activator.CreateInstance(t, true), namesAndValues);
		}

		static object Convert(object value, Type type) {
			if (type.IsEnum && !(value is Enum)) {
				return value is string ? Enum.Parse(type, (string)value) : Enum.ToObject(type, value);
			}
			if (type.IsPrimitive && value is IConvertible) return System.Convert.ChangeType(value, type);
			Array source = value as Array;
			if (source == null || type.IsInstanceOfType(value)) return value;
			Type element = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
			Array typed = Array.CreateInstance(element, source.Length);
			Array.Copy(source, typed, source.Length);
			return type.IsArray ? typed : Activator.CreateInstance(type, typed);
		}

		static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

		// Calls a message on the script by name, on private, protected or inherited methods.
		internal static void Call(MonoBehaviour b, string message, params object[] args) {
			string key = b.GetType().FullName + "." + message;
			MethodInfo m;
			if (!methods.TryGetValue(key, out m)) {
				for (Type t = b.GetType(); m == null && t != typeof(MonoBehaviour); t = t.BaseType) {
					foreach (MethodInfo candidate in t.GetMethods(Members)) {
						if (candidate.Name == message && candidate.GetParameters().Length == args.Length) m = candidate;
					}
				}
				methods[key] = m;
			}
			if (m == null) return;
			try {
				m.Invoke(b, args);
			} catch (TargetInvocationException e) {
				ExceptionDispatchInfo.Capture(e.InnerException).Throw();
			}
		}

		// Awake once, then OnEnable while enabled.
		internal static void Wake(Component c) {
			MonoBehaviour b = c as MonoBehaviour;
			if (b == null || b.destroyed) return;
			if (!b.awoken) {
				b.awoken = true;
				Call(b, "Awake");
			}
			if (b.enabled && !b.destroyed && b.gameObject.activeInHierarchy) Call(b, "OnEnable");
		}

		// A game object became active or inactive in the hierarchy: its components and its
		// children that are active themselves follow.
		internal static void Activate(GameObject go, bool active) {
			foreach (Component c in go.components.ToArray()) {
				MonoBehaviour b = c as MonoBehaviour;
				if (active) Wake(c);
				else if (b != null && b.awoken && b.enabled && !b.destroyed) Call(b, "OnDisable");
			}
			foreach (Transform child in go.transform.children.ToArray()) {
				if (child.gameObject.active) Activate(child.gameObject, active);
			}
		}

		internal static void Destroy(Object obj) {
			if (obj != null && !pendingDestroy.Contains(obj)) pendingDestroy.Add(obj);
		}

		// Destroy takes effect at the end of the frame.
		static void Flush() {
			while (pendingDestroy.Count > 0) {
				Object obj = pendingDestroy[0];
				pendingDestroy.RemoveAt(0);
				if (obj.destroyed) continue;
				GameObject go = obj as GameObject;
				Component c = obj as Component;
				if (go != null) {
					if (go.activeInHierarchy) Activate(go, false);
					DestroyTree(go);
					if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
				} else if (c != null) {
					MonoBehaviour b = c as MonoBehaviour;
					if (b != null && b.awoken && b.enabled && c.gameObject.activeInHierarchy) Call(b, "OnDisable");
					if (b != null && b.awoken) Call(b, "OnDestroy");
					c.gameObject.components.Remove(c);
					c.destroyed = true;
				} else {
					obj.destroyed = true;
				}
			}
		}

		static void DestroyTree(GameObject go) {
			foreach (Transform child in go.transform.children.ToArray()) DestroyTree(child.gameObject);
			foreach (Component c in go.components.ToArray()) {
				MonoBehaviour b = c as MonoBehaviour;
				if (b != null && b.awoken) Call(b, "OnDestroy");
				c.destroyed = true;
			}
			go.destroyed = true;
			objects.Remove(go);
		}

		// Copies the hierarchy with its components' field values; references inside it point at
		// the copies. The copy wakes if active.
		internal static GameObject Clone(GameObject original, Vector3? position, Quaternion? rotation) {
			Dictionary<Object, Object> copies = new Dictionary<Object, Object>();
			GameObject root = CopyTree(original, null, copies);
			root.transform.localPosition = position ?? original.transform.position;
			root.transform.localRotation = rotation ?? original.transform.rotation;
			root.name = original.name + "(Clone)";
			foreach (KeyValuePair<Object, Object> pair in copies) {
				if (!(pair.Key is Component) || pair.Key is Transform) continue;
				for (Type t = pair.Key.GetType(); t != typeof(Component); t = t.BaseType) {
					foreach (FieldInfo f in t.GetFields(Members)) {
						if (!f.IsDefined(typeof(NonSerializedAttribute))) f.SetValue(pair.Value, Copy(f.GetValue(pair.Key), copies));
					}
				}
			}
			if (root.active) Activate(root, true);
			return root;
		}

		static GameObject CopyTree(GameObject original, Transform parent, Dictionary<Object, Object> copies) {
			GameObject go = new GameObject(original.name);
			go.active = original.active;
			copies[original] = go;
			copies[original.transform] = go.transform;
			if (parent != null) {
				go.transform.parent = parent;
				go.transform.localPosition = original.transform.localPosition;
				go.transform.localRotation = original.transform.localRotation;
			}
			go.transform.localScale = original.transform.localScale;
			foreach (Component c in original.components) {
				if (c is Transform) continue;
				Component copy = (Component)Activator.CreateInstance(c.GetType());
				go.Attach(copy);
				copies[c] = copy;
			}
			foreach (Transform child in original.transform.children) CopyTree(child.gameObject, go.transform, copies);
			return go;
		}

		// Engine objects are referenced (remapped inside the copied hierarchy); arrays, lists and
		// serializable classes are copied, so each clone has its own state.
		static object Copy(object value, Dictionary<Object, Object> copies) {
			Object obj = value as Object;
			if (obj != null) {
				Object copy;
				return copies.TryGetValue(obj, out copy) ? copy : obj;
			}
			if (value == null || value is string || value.GetType().IsValueType) return value;
			Array array = value as Array;
			if (array != null) {
				Array a = (Array)array.Clone();
				for (int i = 0; i < a.Length; i++) a.SetValue(Copy(a.GetValue(i), copies), i);
				return a;
			}
			IList list = value as IList;
			if (list != null) {
				IList l = (IList)Activator.CreateInstance(value.GetType());
				foreach (object item in list) l.Add(Copy(item, copies));
				return l;
			}
			if (!value.GetType().IsDefined(typeof(SerializableAttribute), false)) return value;
			object clone = RuntimeHelpers.GetUninitializedObject(value.GetType());
			for (Type t = value.GetType(); t != null; t = t.BaseType) {
				foreach (FieldInfo f in t.GetFields(Members)) f.SetValue(clone, Copy(f.GetValue(value), copies));
			}
			return clone;
		}
	}
}
