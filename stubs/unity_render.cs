// Stand-in for the Unity engine's rendering, audio, particle, animation and terrain types
// (UnityEngine: Renderer, Mesh, Material, Texture2D, Light, LensFlare, Camera, RenderSettings,
// ParticleSystem, Animation, Terrain, TerrainData, AudioSource, AudioClip, GUIText, Font). Nothing is
// drawn or played: each holds the values set on it so that the scripts run. Texture2D keeps its
// pixels and writes them as PNG; an audio clip lasts a second; an animation clip lasts a second.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;

namespace UnityEngine
{
	public class Renderer : Component
	{
		public bool enabled = true;
		public bool castShadows = true;
		public bool receiveShadows = true;
		Material[] own_materials = { new Material() };
		public Material material
		{
			get { return own_materials[0]; }
			set { own_materials = new[] { value }; }
		}
		public Material[] materials
		{
			get { return own_materials; }
			// An empty array is replaced by one new Material, so a renderer here always has one,
			// whereas Unity accepts an empty materials array.
			set { own_materials = value.Length > 0 ? value : new[] { new Material() }; }
		}
		internal override void copy_from(Component original, Func<Object, Object> map)
		{
			Renderer o = (Renderer)original;
			enabled = o.enabled;
			castShadows = o.castShadows;
			receiveShadows = o.receiveShadows;
			own_materials = o.own_materials.Select(m => m == null ? null : (Material)m.clone_asset()).ToArray();
		}
	}
	public class MeshRenderer : Renderer { }
	public class SkinnedMeshRenderer : Renderer
	{
		public Mesh sharedMesh;
		public Transform[] bones;
	}

	public class MeshFilter : Component
	{
		public Mesh mesh = new Mesh();
		internal override void copy_from(Component original, Func<Object, Object> map)
		{
			Mesh m = ((MeshFilter)original).mesh;
			mesh = m == null ? null : (Mesh)m.clone_asset();
		}
	}

	public struct BoneWeight
	{
		public int boneIndex0;
		public float weight0;
	}

	public struct CombineInstance
	{
		public Mesh mesh;
		public Matrix4x4 transform;
	}

	public class Mesh : Object
	{
		public Vector3[] vertices = new Vector3[0];
		public Vector2[] uv = new Vector2[0];
		public Vector3[] normals = new Vector3[0];
		public int[] triangles = new int[0];
		public BoneWeight[] boneWeights = new BoneWeight[0];
		public Matrix4x4[] bindposes = new Matrix4x4[0];

		// The meshes' vertices, moved by their transforms, make one mesh
		public void CombineMeshes(CombineInstance[] combine, bool merge_submeshes)
		{
			// merge_submeshes is ignored and only vertices, uv and triangles are combined, so
			// normals, boneWeights and bindposes keep what they held before, whereas Unity
			// combines normals too.
			List<Vector3> v = new List<Vector3>();
			List<Vector2> u = new List<Vector2>();
			List<int> t = new List<int>();
			foreach (CombineInstance c in combine)
			{
				if (c.mesh == null) continue;
				int start = v.Count;
				v.AddRange(c.mesh.vertices.Select(p => c.transform.MultiplyPoint(p)));
				u.AddRange(c.mesh.uv);
				t.AddRange(c.mesh.triangles.Select(i => i + start));
			}
			vertices = v.ToArray();
			uv = u.ToArray();
			triangles = t.ToArray();
		}
		public void RecalculateBounds() { }
		internal override Object clone_asset()
		{
			// normals, boneWeights and bindposes stay shared with the original, whereas Unity's
			// Instantiate copies all mesh data.
			Mesh m = (Mesh)MemberwiseClone();
			m.vertices = (Vector3[])vertices.Clone();
			m.uv = (Vector2[])uv.Clone();
			m.triangles = (int[])triangles.Clone();
			return m;
		}
	}

	public class Material : Object
	{
		public Texture mainTexture;
		public Color color = Color.white;
		Dictionary<string, Color> colors = new Dictionary<string, Color>();
		Dictionary<string, float> floats = new Dictionary<string, float>();
		/// <summary>
		/// Named colours live apart from the color field, so SetColor("_Color", c) leaves color
		/// unchanged, whereas in Unity color and the _Color property are one value.
		/// </summary>
		public Color GetColor(string property) { return colors.TryGetValue(property, out Color c) ? c : Color.white; }
		public void SetColor(string property, Color c) { colors[property] = c; }
		public void SetFloat(string property, float f) { floats[property] = f; }
		internal override Object clone_asset()
		{
			Material m = (Material)MemberwiseClone();
			m.colors = new Dictionary<string, Color>(colors);
			m.floats = new Dictionary<string, float>(floats);
			return m;
		}
	}

	public enum FilterMode { Point, Bilinear, Trilinear }
	public enum TextureFormat { RGB24 = 3, RGBA32 = 4 }

	public class Texture : Object
	{
		internal int texture_width = 2, texture_height = 2;
		public int width { get { return texture_width; } }
		public FilterMode filterMode = FilterMode.Bilinear;
		public int anisoLevel = 1;
	}

	public class Texture2D : Texture
	{
		Color[] pixels;
		internal Texture2D() { }
		public Texture2D(int width, int height) { texture_width = width; texture_height = height; }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { }
		Color[] all { get { if (pixels == null) pixels = new Color[texture_width * texture_height]; return pixels; } }
		public Color[] GetPixels(int x, int y, int block_width, int block_height)
		{
			if (x < 0 || y < 0 || x + block_width > texture_width || y + block_height > texture_height || block_width < 0 || block_height < 0)
				throw new ArgumentException("Texture rectangle is out of bounds");
			Color[] r = new Color[block_width * block_height];
			for (int j = 0; j < block_height; j++)
				Array.Copy(all, (y + j) * texture_width + x, r, j * block_width, block_width);
			return r;
		}
		public void SetPixels(int x, int y, int block_width, int block_height, Color[] colors)
		{
			for (int j = 0; j < block_height; j++)
				for (int i = 0; i < block_width; i++)
					if (x + i >= 0 && x + i < texture_width && y + j >= 0 && y + j < texture_height)
						all[(y + j) * texture_width + x + i] = colors[j * block_width + i];
		}
		// The screen is not drawn, so what is read from it is blank
		public void ReadPixels(Rect source, int x, int y) { SetPixels(x, y, (int)source.width, (int)source.height, new Color[(int)source.width * (int)source.height]); }
		public void Apply() { }
		public void Compress(bool high_quality) { }
		internal override Object clone_asset()
		{
			Texture2D t = (Texture2D)MemberwiseClone();
			if (pixels != null) t.pixels = (Color[])pixels.Clone();
			return t;
		}

		/// <summary>
		/// Always writes 8-bit RGB with no alpha, whatever format the texture was made with,
		/// whereas Unity keeps alpha in the PNG for formats that have it.
		/// </summary>
		public byte[] EncodeToPNG()
		{
			MemoryStream raw = new MemoryStream();
			using (ZLibStream z = new ZLibStream(raw, CompressionLevel.Fastest, true))
				for (int row = texture_height - 1; row >= 0; row--)
				{
					z.WriteByte(0);
					for (int i = 0; i < texture_width; i++)
					{
						Color c = pixels == null ? new Color() : pixels[row * texture_width + i];
						z.WriteByte(to_byte(c.r));
						z.WriteByte(to_byte(c.g));
						z.WriteByte(to_byte(c.b));
					}
				}
			MemoryStream png = new MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
			byte[] header = new byte[13];
			write_int(header, 0, texture_width);
			write_int(header, 4, texture_height);
			header[8] = 8;
			header[9] = 2;
			png_chunk(png, "IHDR", header);
			png_chunk(png, "IDAT", raw.ToArray());
			png_chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}
		static byte to_byte(float f) { return (byte)Math.Clamp((int)(f * 255f + 0.5f), 0, 255); }
		static void write_int(byte[] b, int at, int v) { b[at] = (byte)(v >> 24); b[at + 1] = (byte)(v >> 16); b[at + 2] = (byte)(v >> 8); b[at + 3] = (byte)v; }
		static void png_chunk(Stream s, string type, byte[] data)
		{
			byte[] head = new byte[8];
			write_int(head, 0, data.Length);
			for (int i = 0; i < 4; i++) head[4 + i] = (byte)type[i];
			s.Write(head);
			s.Write(data);
			uint crc = 0xffffffff;
			foreach (byte b in head.Skip(4).Concat(data))
			{
				crc ^= b;
				for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xedb88320 ^ (crc >> 1) : crc >> 1;
			}
			byte[] tail = new byte[4];
			write_int(tail, 0, (int)~crc);
			s.Write(tail);
		}

		// A texture of the size an image file gives (PNG or JPEG); its pixels are blank
		internal static Texture2D from_image(byte[] data)
		{
			if (data.Length > 24 && data[0] == 137 && data[1] == 80)
				return new Texture2D(read_int(data, 16), read_int(data, 20));
			for (int i = 2; i + 9 < data.Length; i++)
				if (data[i] == 0xFF && data[i + 1] >= 0xC0 && data[i + 1] <= 0xC3)
					return new Texture2D((data[i + 7] << 8) | data[i + 8], (data[i + 5] << 8) | data[i + 6]);
			return null;
		}
		static int read_int(byte[] b, int at) { return (b[at] << 24) | (b[at + 1] << 16) | (b[at + 2] << 8) | b[at + 3]; }
	}

	public class Light : Component
	{
		public Color color = Color.white;
	}

	public class LensFlare : Behaviour
	{
		public float brightness = 1f;
	}

	public class Camera : Behaviour
	{
		internal float field_of_view = 60f;
		// x and y run 0 to 1 across the view, z is the distance in front of the camera
		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 local = Quaternion.inverse(transform.rotation) * (position - transform.position);
			float h = (float)Math.Tan(field_of_view * 0.5f * Mathf.Deg2Rad);
			float aspect = (float)Screen.width / Screen.height;
			if (Math.Abs(local.z) < 1e-6f) local.z = 1e-6f;
			return new Vector3(0.5f + local.x / (local.z * h * aspect) * 0.5f, 0.5f + local.y / (local.z * h) * 0.5f, local.z);
		}
	}

	public static class RenderSettings
	{
		public static float fogStartDistance;
		public static float fogEndDistance;
		public static Color fogColor;
		public static Material skybox;
	}

	public class ParticleSystem : Component
	{
		public float startRotation;
		internal bool playing;
		public void Play() { playing = true; }
	}

	public class AnimationState
	{
		public float time;
		public float speed = 1f;
		public float length = 1f;
		internal bool playing;
	}

	public class Animation : Behaviour
	{
		Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		static List<Animation> all = new List<Animation>();
		public AnimationState this[string name]
		{
			get
			{
				// An unknown name makes and keeps a new state here, whereas Unity returns null for
				// a clip the Animation lacks.
				if (!states.TryGetValue(name, out AnimationState s)) states[name] = s = new AnimationState();
				return s;
			}
		}
		public void Play(string name)
		{
			AnimationState s = this[name];
			s.playing = true;
			if (!all.Contains(this)) all.Add(this);
		}
		public bool IsPlaying(string name) { return states.TryGetValue(name, out AnimationState s) && s.playing; }
		// Plays the clips on: a clip stops at its end, or at its start when it runs backwards
		internal static void step(float dt)
		{
			all.RemoveAll(a => a.destroyed);
			foreach (Animation a in all)
				foreach (AnimationState s in a.states.Values)
					if (s.playing)
					{
						s.time += dt * s.speed;
						if (s.time >= s.length || s.time <= 0f)
						{
							s.time = Math.Clamp(s.time, 0f, s.length);
							s.playing = false;
						}
					}
		}
	}

	public class SplatPrototype
	{
		public Texture2D texture;
		public Vector2 tileOffset;
		public Vector2 tileSize;
	}

	public class TerrainData : Object
	{
		float[,] heights = new float[33, 33];
		float[,,] alphamaps = new float[16, 16, 1];
		public int alphamapResolution { get { return alphamaps.GetLength(0); } set { alphamaps = new float[value, value, alphamaps.GetLength(2)]; } }
		public int baseMapResolution;
		/// <summary>
		/// Any value is taken as it is and clears the heights, whereas Unity rounds the resolution
		/// to a power of two plus one and clamps it.
		/// </summary>
		public int heightmapResolution { get { return heights.GetLength(0); } set { heights = new float[value, value]; } }
		public int heightmapWidth { get { return heights.GetLength(1); } }
		public int heightmapHeight { get { return heights.GetLength(0); } }
		public Vector3 size = new Vector3(1000, 600, 1000);
		SplatPrototype[] splats = new SplatPrototype[0];
		public SplatPrototype[] splatPrototypes
		{
			get { return (SplatPrototype[])splats.Clone(); }
			set
			{
				splats = (SplatPrototype[])value.Clone();
				if (alphamaps.GetLength(2) != splats.Length) alphamaps = new float[alphamaps.GetLength(0), alphamaps.GetLength(1), Math.Max(1, splats.Length)];
			}
		}
		// heights are indexed [y, x], each 0..1 of the terrain's height
		public float[,] GetHeights(int x, int y, int width, int height)
		{
			float[,] r = new float[height, width];
			for (int j = 0; j < height; j++)
				for (int i = 0; i < width; i++) r[j, i] = heights[y + j, x + i];
			return r;
		}
		public void SetHeights(int x, int y, float[,] values)
		{
			for (int j = 0; j < values.GetLength(0) && y + j < heights.GetLength(0); j++)
				for (int i = 0; i < values.GetLength(1) && x + i < heights.GetLength(1); i++) heights[y + j, x + i] = values[j, i];
		}
		public float[,,] GetAlphamaps(int x, int y, int width, int height)
		{
			int layers = alphamaps.GetLength(2);
			float[,,] r = new float[height, width, layers];
			for (int j = 0; j < height; j++)
				for (int i = 0; i < width; i++)
					for (int l = 0; l < layers; l++) r[j, i, l] = alphamaps[y + j, x + i, l];
			return r;
		}
		public void SetAlphamaps(int x, int y, float[,,] values)
		{
			int layers = Math.Min(values.GetLength(2), alphamaps.GetLength(2));
			for (int j = 0; j < values.GetLength(0) && y + j < alphamaps.GetLength(0); j++)
				for (int i = 0; i < values.GetLength(1) && x + i < alphamaps.GetLength(1); i++)
					for (int l = 0; l < layers; l++) alphamaps[y + j, x + i, l] = values[j, i, l];
		}
		// The ground's height at a point of the terrain's own plane (0..size.x, 0..size.z)
		internal float height_at(float x, float z)
		{
			int res = heights.GetLength(0) - 1;
			float fx = Math.Clamp(x / size.x * res, 0f, res), fz = Math.Clamp(z / size.z * res, 0f, res);
			int ix = Math.Min((int)fx, res - 1), iz = Math.Min((int)fz, res - 1);
			float tx = fx - ix, tz = fz - iz;
			float h = heights[iz, ix] * (1 - tx) * (1 - tz) + heights[iz, ix + 1] * tx * (1 - tz)
				+ heights[iz + 1, ix] * (1 - tx) * tz + heights[iz + 1, ix + 1] * tx * tz;
			return h * size.y;
		}
	}

	public class Terrain : Behaviour
	{
		public TerrainData terrainData = new TerrainData();
		public float basemapDistance;
		public float heightmapPixelError;
	}

	public class AudioClip : Object
	{
		public float length { get { return 1f; } }
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public float volume = 1f;
		public float pitch = 1f;
		bool playing;
		float started;
		/// <summary>
		/// pitch plays no part: a non-looping clip counts as playing for clip.length of player
		/// time, whereas in Unity pitch changes how fast, and so how long, a clip plays.
		/// </summary>
		public bool isPlaying { get { return playing && clip != null && (loop || engine_stand_in.player.time - started < clip.length); } }
		public void Play() { playing = true; started = engine_stand_in.player.time; if (clip != null) engine_stand_in.player.played(clip.name); }
		public void Stop() { playing = false; }
	}

	public class GUIText : Behaviour
	{
		public string text = string.Empty;
	}

	public class Font : Object { }
}
