// Stand-in for the Unity engine's object model (UnityEngine: Object, GameObject, Component,
// Transform, Behaviour, MonoBehaviour, coroutines, Time, Application, PlayerPrefs, Resources,
// TextAsset, Debug). Nothing is rendered: the objects hold their values, and engine_stand_in.player
// runs the frames as the engine does (Awake, Start, FixedUpdate, Update, LateUpdate, OnGUI,
// coroutines, end of frame, scene loads).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		string object_name = string.Empty;
		internal bool destroyed;
		public string name { get { return read_name(); } set { write_name(value); } }
		internal virtual string read_name() { return object_name; }
		internal virtual void write_name(string value) { object_name = value; }

		static bool alive(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }
		public static implicit operator bool(Object o) { return alive(o); }
		public static bool operator ==(Object a, Object b)
		{
			if (!alive(a) && !alive(b)) return true;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return o is Object && this == (Object)o; }
		public override int GetHashCode() { return base.GetHashCode(); }
		public override string ToString() { return name; }

		public static void Destroy(Object o) { engine_stand_in.player.destroy_later(o); }
		public static void DestroyObject(Object o) { engine_stand_in.player.destroy_later(o); }
		public static void DestroyImmediate(Object o) { engine_stand_in.player.destroy_now(o); }
		public static void DontDestroyOnLoad(Object o)
		{
			GameObject go = o as GameObject ?? (o as Component)?.gameObject;
			if (go != null) go.transform.root().gameObject.keep_on_load = true;
		}

		public static Object Instantiate(Object original) { return engine_stand_in.player.instantiate(original); }
		public static T Instantiate<T>(T original) where T : Object { return (T)engine_stand_in.player.instantiate(original); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			Object o = engine_stand_in.player.instantiate(original);
			Transform t = (o as GameObject)?.transform ?? (o as Component)?.transform;
			if (t != null)
			{
				t.position = position;
				t.rotation = rotation;
			}
			return o;
		}

		// A copy of an asset (mesh, texture, material): the engine's Instantiate of a non-GameObject
		internal virtual Object clone_asset() { return (Object)MemberwiseClone(); }
	}

	public class Component : Object
	{
		internal GameObject owner;
		public GameObject gameObject { get { return owner; } }
		public Transform transform { get { return owner.transform; } }
		internal override string read_name() { return owner != null ? owner.name : base.read_name(); }
		internal override void write_name(string value) { if (owner != null) owner.name = value; else base.write_name(value); }
		public T GetComponent<T>() where T : class { return owner.GetComponent<T>(); }
		public T[] GetComponents<T>() where T : class { return owner.components.OfType<T>().ToArray(); }
		public T[] GetComponentsInChildren<T>() where T : class { return owner.GetComponentsInChildren<T>(); }
		public Component[] GetComponentsInChildren(Type type) { return owner.all_in_children().Where(c => type.IsInstanceOfType(c)).ToArray(); }
		// Called when the object is copied by Instantiate, to copy what the component holds
		internal virtual void copy_from(Component original, Func<Object, Object> map) { engine_stand_in.player.copy_fields(original, this, map); }
	}

	public class Behaviour : Component
	{
		bool is_enabled = true;
		public bool enabled
		{
			get { return is_enabled; }
			// Setting this only stores the flag and calls no OnEnable or OnDisable, unlike Unity,
			// which calls them when a script is turned on or off.
			set { is_enabled = value; }
		}
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		internal Type required;
		public RequireComponent(Type type) { required = type; }
	}

	public class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		internal bool keep_on_load;
		internal bool in_scene;
		internal bool active = true;
		Transform own_transform;
		/// <summary>
		/// Any string is taken as a tag here, unlike Unity, which throws when a tag is not defined
		/// in the project.
		/// </summary>
		public string tag = "Untagged";

		public GameObject() : this("New Game Object") { }
		internal GameObject(string name)
		{
			this.name = name;
			own_transform = add(typeof(Transform)) as Transform;
			engine_stand_in.player.register(this);
		}

		public Transform transform { get { return own_transform; } }

		public static GameObject Find(string name)
		{
			if (name.Contains("/"))
			{
				string[] parts = name.TrimStart('/').Split(new[] { '/' }, 2);
				foreach (GameObject root in engine_stand_in.player.scene_objects())
					if (root.transform.parent_transform == null && root.name == parts[0] && root.active)
					{
						Transform t = root.transform.Find(parts[1]);
						if (t != null) return t.gameObject;
					}
				return null;
			}
			foreach (GameObject go in engine_stand_in.player.scene_objects())
				if (go.name == name && go.active) return go;
			return null;
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			// A tag that is not defined gives an empty array in this stub, unlike Unity, which
			// throws.
			return engine_stand_in.player.scene_objects().Where(go => go.tag == tag && go.active).ToArray();
		}

		public T GetComponent<T>() where T : class
		{
			foreach (Component c in components) if (c is T && !c.destroyed) return c as T;
			return null;
		}
		public Component GetComponent(Type type)
		{
			foreach (Component c in components) if (type.IsInstanceOfType(c) && !c.destroyed) return c;
			return null;
		}
		internal IEnumerable<Component> all_in_children()
		{
			foreach (Component c in components) if (!c.destroyed) yield return c;
			foreach (Transform child in transform.children.ToArray())
				foreach (Component c in child.gameObject.all_in_children()) yield return c;
		}
		public T GetComponentInChildren<T>() where T : class { return all_in_children().OfType<T>().FirstOrDefault(); }
		public T[] GetComponentsInChildren<T>() where T : class { return all_in_children().OfType<T>().ToArray(); }

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type)
		{
			Component c = add(type);
			engine_stand_in.player.awake(c);
			return c;
		}

		internal Component add(Type type)
		{
			foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (GetComponent(r.required) == null) add(r.required);
			Component c = (Component)Activator.CreateInstance(type, true);
			c.owner = this;
			components.Add(c);
			return c;
		}
	}

	public class Transform : Component
	{
		internal Vector3 local_position;
		internal Quaternion local_rotation = Quaternion.identity;
		internal Vector3 local_scale = Vector3.one;
		internal Transform parent_transform;
		internal List<Transform> children = new List<Transform>();

		internal Transform root() { return parent_transform == null ? this : parent_transform.root(); }

		public Transform parent
		{
			get { return parent_transform; }
			set
			{
				// The world position, rotation and scale are kept, as in the engine
				Vector3 p = position;
				Quaternion r = rotation;
				if (parent_transform != null) parent_transform.children.Remove(this);
				parent_transform = value;
				if (value != null) value.children.Add(this);
				position = p;
				rotation = r;
			}
		}

		public Vector3 localPosition { get { return local_position; } set { local_position = value; } }
		public Quaternion localRotation { get { return local_rotation; } set { local_rotation = value; } }
		public Vector3 localScale { get { return local_scale; } set { local_scale = value; } }
		public Vector3 localEulerAngles { get { return local_rotation.eulerAngles; } set { local_rotation = Quaternion.Euler(value.x, value.y, value.z); } }

		public Vector3 position
		{
			get { return parent_transform == null ? local_position : parent_transform.localToWorldMatrix.MultiplyPoint(local_position); }
			set { local_position = parent_transform == null ? value : parent_transform.localToWorldMatrix.inverse.MultiplyPoint(value); }
		}
		public Quaternion rotation
		{
			get { return parent_transform == null ? local_rotation : parent_transform.rotation * local_rotation; }
			set { local_rotation = parent_transform == null ? value : Quaternion.inverse(parent_transform.rotation) * value; }
		}
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } }
		public Vector3 forward { get { return rotation * Vector3.forward; } }
		public Vector3 up { get { return rotation * Vector3.up; } }
		public Matrix4x4 localToWorldMatrix
		{
			get
			{
				Matrix4x4 local = Matrix4x4.TRS(local_position, local_rotation, local_scale);
				if (parent_transform == null) return local;
				return multiply(parent_transform.localToWorldMatrix, local);
			}
		}

		static Matrix4x4 multiply(Matrix4x4 a, Matrix4x4 b)
		{
			Matrix4x4 r = new Matrix4x4();
			for (int i = 0; i < 4; i++)
				for (int j = 0; j < 4; j++)
				{
					float s = 0f;
					for (int k = 0; k < 4; k++) s += a[i, k] * b[k, j];
					r[i, j] = s;
				}
			return r;
		}

		public Transform Find(string path)
		{
			Transform t = this;
			foreach (string part in path.Split('/'))
			{
				t = t.children.FirstOrDefault(c => c.name == part && !c.destroyed);
				if (t == null) return null;
			}
			return t;
		}

		public void LookAt(Transform target) { LookAt(target.position); }
		public void LookAt(Vector3 target)
		{
			Vector3 dir = target - position;
			if (dir.magnitude > 1e-6f) rotation = Quaternion.LookRotation(dir, Vector3.up);
		}
		public void Rotate(Vector3 eulers, Space relative_to)
		{
			Quaternion q = Quaternion.Euler(eulers.x, eulers.y, eulers.z);
			if (relative_to == Space.Self) local_rotation = local_rotation * q;
			else rotation = q * rotation;
		}
		// The engine's old form: the axis is in world space, through this object, the angle in radians
		public void RotateAround(Vector3 axis, float angle)
		{
			rotation = Quaternion.AngleAxis(angle * Mathf.Rad2Deg, axis) * rotation;
		}
		// The axis is in local space, the angle in radians
		public void RotateAroundLocal(Vector3 axis, float angle)
		{
			local_rotation = local_rotation * Quaternion.AngleAxis(angle * Mathf.Rad2Deg, axis);
		}
		public void Translate(Vector3 translation) { Translate(translation, Space.Self); }
		public void Translate(Vector3 translation, Space relative_to)
		{
			position = position + (relative_to == Space.Self ? TransformDirection(translation) : translation);
		}
		public Vector3 TransformDirection(Vector3 direction) { return rotation * direction; }

		internal override void copy_from(Component original, Func<Object, Object> map)
		{
			Transform o = (Transform)original;
			local_position = o.local_position;
			local_rotation = o.local_rotation;
			local_scale = o.local_scale;
		}
	}

	public enum Space { World, Self }

	public class YieldInstruction { }
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
	public sealed class WaitForEndOfFrame : YieldInstruction { }
	public sealed class WaitForFixedUpdate : YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal IEnumerator routine;
		internal MonoBehaviour owner;
		internal string method_name;
		internal bool done;
		internal Coroutine parent;
		internal object waiting;
		internal int wait_frame;
		internal float wait_until;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;
		internal bool awoken;

		public Coroutine StartCoroutine(IEnumerator routine) { return engine_stand_in.player.start_coroutine(this, routine, null); }
		public Coroutine StartCoroutine(string method_name)
		{
			MethodInfo m = GetType().GetMethod(method_name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			return engine_stand_in.player.start_coroutine(this, (IEnumerator)m.Invoke(this, null), method_name);
		}
		public void StopCoroutine(string method_name) { engine_stand_in.player.stop_coroutines(this, method_name); }
		public void StopAllCoroutines() { engine_stand_in.player.stop_coroutines(this, null); }
		public static void print(object message) { Debug.Log(message); }
	}

	public static class Time
	{
		public static float deltaTime { get { return engine_stand_in.player.frame_step; } }
	}

	public static class Application
	{
		static string data_path;
		// The PERSISTENT_DATA_PATH setting names the folder; by default player_data in the working folder
		public static string persistentDataPath
		{
			get
			{
				if (data_path == null)
				{
					data_path = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH") ?? Path.Combine(Environment.CurrentDirectory, "player_data");
					Directory.CreateDirectory(data_path);
				}
				return data_path;
			}
		}
		public static void LoadLevel(string name) { engine_stand_in.player.pending_level = name; }
		public static void Quit() { engine_stand_in.player.quit = true; }
		/// <summary>
		/// The URL is only logged, unlike Unity, which opens it in the system browser.
		/// </summary>
		public static void OpenURL(string url) { Debug.Log("OpenURL " + url); }
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, string> prefs;
		static string file { get { return Path.Combine(Application.persistentDataPath, "player_prefs.json"); } }
		static Dictionary<string, string> all
		{
			get
			{
				if (prefs == null)
					prefs = File.Exists(file) ? System.Text.Json.JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(file)) : new Dictionary<string, string>();
				return prefs;
			}
		}
		static void save() { File.WriteAllText(file, System.Text.Json.JsonSerializer.Serialize(all)); }
		public static bool HasKey(string key) { return all.ContainsKey(key); }
		public static string GetString(string key) { return all.TryGetValue(key, out string v) ? v : string.Empty; }
		public static int GetInt(string key) { return all.TryGetValue(key, out string v) && int.TryParse(v, out int i) ? i : 0; }
		/// <summary>
		/// Each set rewrites the whole file at once, unlike Unity, which writes on PlayerPrefs.Save
		/// or on quit. Values are kept as strings, so GetInt also reads a number stored with
		/// SetString, unlike Unity, which keeps the types apart and gives the default.
		/// </summary>
		public static void SetString(string key, string value) { all[key] = value; save(); }
		public static void SetInt(string key, int value) { all[key] = value.ToString(); save(); }
		public static void DeleteKey(string key) { all.Remove(key); save(); }
	}

	public class TextAsset : Object
	{
		string content;
		internal TextAsset(string name, string content) { this.name = name; this.content = content; }
		public string text { get { return content; } }
	}

	public static class Resources
	{
		static Dictionary<string, Object> loaded = new Dictionary<string, Object>();
		// The start program builds the prefabs whose children the scripts look up (null: a blank one)
		internal static Func<string, GameObject> prefab_builder = path => null;
		internal static string folder { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }

		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
		public static Object Load(string path, Type type)
		{
			string key = type.Name + ":" + path;
			if (loaded.TryGetValue(key, out Object o)) return o;
			string file_name = Path.GetFileName(path);
			if (type == typeof(TextAsset))
			{
				string dir = Path.Combine(folder, Path.GetDirectoryName(path) ?? string.Empty);
				string file = Directory.Exists(dir) ? Directory.GetFiles(dir, file_name + ".*").FirstOrDefault() : null;
				o = file == null ? null : new TextAsset(file_name, File.ReadAllText(file));
			}
			else if (type == typeof(GameObject))
			{
				engine_stand_in.player.building_asset++;
				try
				{
					GameObject prefab = prefab_builder(path);
					// A GameObject is never null here: a path with no built prefab gets a blank
					// one with a mesh filter and renderer, unlike Unity, which returns null for a
					// missing asset.
					if (prefab == null)
					{
						prefab = new GameObject(file_name);
						prefab.add(typeof(MeshFilter));
						prefab.add(typeof(MeshRenderer));
					}
					prefab.name = file_name;
					o = prefab;
				}
				finally { engine_stand_in.player.building_asset--; }
			}
			else
			{
				// Art the game doesn't ship: a blank placeholder named after its path
				o = (Object)Activator.CreateInstance(type, true);
				o.name = path;
			}
			if (o != null) loaded[key] = o;
			return o;
		}
		/// <summary>
		/// Nothing is freed and the cache keeps every loaded asset, unlike Unity, which unloads
		/// unreferenced assets.
		/// </summary>
		public static void UnloadUnusedAssets() { }
	}

	public static class Debug
	{
		/// <summary>
		/// Messages go to standard error, and LogError only adds a prefix.
		/// </summary>
		public static void Log(object message) { Console.Error.WriteLine(message); }
		public static void LogError(object message) { Console.Error.WriteLine("Error: " + message); }
	}
}
