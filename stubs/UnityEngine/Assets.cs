// Stands in for the Unity engine: art and sound as blank placeholders with a name and a size,
// cameras, renderers and lines that keep their values and draw nothing, text assets, resources,
// WWW and asset bundles.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	/// <summary>
	/// Texture and Texture2D carry only a name and a size, and most other classes here keep the
	/// values set on them without drawing, playing or decoding anything. The exceptions are
	/// EncodeToPNG, which builds a real PNG file, Resources.Load, which reads text files under the
	/// data folder, and WWW, which reads a file or downloads at once.
	/// </summary>
	public class Texture : Object
	{
		public virtual int width { get; set; } = 64;
		public virtual int height { get; set; } = 64;
	}
	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; name = ""; }
		/// <summary>A blank placeholder of that name and size.</summary>
		public Texture2D(string name, int width = 64, int height = 64) { this.name = name; this.width = width; this.height = height; }

		/// <summary>The texture as a PNG file: a blank white image of its size.</summary>
		public byte[] EncodeToPNG()
		{
			var raw = new MemoryStream();
			// Each row is a zero filter byte followed by three white bytes per pixel, so the image
			// is blank whatever the texture is meant to hold, unlike Unity, which encodes the
			// texture's pixels.
			for (int y = 0; y < height; y++) { raw.WriteByte(0); raw.Write(Enumerable.Repeat((byte)255, width * 3).ToArray(), 0, width * 3); }
			var png = new MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
			Chunk(png, "IHDR", Be(width).Concat(Be(height)).Concat(new byte[] { 8, 2, 0, 0, 0 }).ToArray());
			var z = new MemoryStream();
			z.WriteByte(0x78); z.WriteByte(0x9C);
			using (var d = new System.IO.Compression.DeflateStream(z, System.IO.Compression.CompressionMode.Compress, true)) raw.WriteTo(d);
			z.Write(Be((int)Adler(raw.ToArray())), 0, 4);
			Chunk(png, "IDAT", z.ToArray());
			Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}
		private static byte[] Be(int v) { return new[] { (byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v }; }
		private static uint Adler(byte[] data)
		{
			uint a = 1, b = 0;
			foreach (byte x in data) { a = (a + x) % 65521; b = (b + a) % 65521; }
			return b << 16 | a;
		}
		private static void Chunk(Stream s, string type, byte[] data)
		{
			byte[] td = System.Text.Encoding.ASCII.GetBytes(type).Concat(data).ToArray();
			uint crc = 0xFFFFFFFF;
			foreach (byte x in td) { crc ^= x; for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1; }
			s.Write(Be(data.Length), 0, 4); s.Write(td, 0, td.Length); s.Write(Be((int)~crc), 0, 4);
		}
	}
	public class RenderTexture : Texture
	{
		public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; }
		public bool Create() { return true; }
	}
	public class MovieTexture : Texture
	{
		public bool isPlaying { get; private set; }
		public AudioClip audioClip;
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
		public void Pause() { isPlaying = false; }
	}
	public class Font : Object { }
	public class AudioClip : Object { public float length = 1f; }

	public class Shader : Object
	{
		/// <summary>
		/// Any name gives a new shader here, unlike Unity, which gives null for a shader it can't
		/// find.
		/// </summary>
		public static Shader Find(string name) { return new Shader { name = name }; }
	}
	public class Material : Object
	{
		public Shader shader;
		public Color color = Color.white;
		public Texture mainTexture;
		private readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
		public Material(Shader shader) { this.shader = shader; name = shader == null ? "" : shader.name; }
		public Material(string contents) { name = contents; shader = new Shader { name = contents }; }
		public Material(Material source)
		{
			name = source.name; shader = source.shader; color = source.color; mainTexture = source.mainTexture;
			textures = new Dictionary<string, Texture>(source.textures);
			floats = new Dictionary<string, float>(source.floats);
		}
		public void SetTexture(string propertyName, Texture texture)
		{
			if (propertyName == "_MainTex") mainTexture = texture; else textures[propertyName] = texture;
		}
		private readonly Dictionary<string, float> floats = new Dictionary<string, float>();
		public void SetFloat(string propertyName, float value) { floats[propertyName] = value; }
		public float GetFloat(string propertyName) { return floats.TryGetValue(propertyName, out float value) ? value : 0f; }
		public bool HasProperty(string propertyName) { return propertyName == "_Color" || propertyName == "_MainTex" || textures.ContainsKey(propertyName) || floats.ContainsKey(propertyName); }
		public void SetPass(int pass) { }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material sharedMaterial = new Material((Shader)null);
		private bool ownMaterial;
		/// <summary>As in the engine, the first use makes the renderer its own copy of the shared material.</summary>
		public Material material
		{
			get
			{
				if (!ownMaterial && sharedMaterial != null) { sharedMaterial = new Material(sharedMaterial); ownMaterial = true; }
				return sharedMaterial;
			}
			set { sharedMaterial = value; ownMaterial = true; }
		}
		/// <summary>The box of the transform; a text's box is as wide as its longest line and as high as its lines, turned with it.</summary>
		public Bounds bounds
		{
			get
			{
				TextMesh t = GetComponent<TextMesh>();
				if (t == null) return new Bounds(transform.position, transform.lossyScale);
				string[] lines = t.text.Split('\n');
				Vector3 s = transform.lossyScale * t.characterSize;
				Vector3 x = transform.rotation * new Vector3(lines.Max(l => l.Length) * 0.5f * s.x, 0, 0), y = transform.rotation * new Vector3(0, lines.Length * s.y, 0);
				return new Bounds(transform.position, new Vector3(Math.Abs(x.x) + Math.Abs(y.x), Math.Abs(x.y) + Math.Abs(y.y), Math.Abs(x.z) + Math.Abs(y.z)));
			}
		}
	}
	public class MeshRenderer : Renderer { }
	public class Mesh : Object
	{
		public Vector2[] uv = { new Vector2(0, 0), new Vector2(1, 0), new Vector2(0, 1), new Vector2(1, 1) };
	}
	public class MeshFilter : Component
	{
		public Mesh mesh = new Mesh();
	}

	/// <summary>Keeps its clips and which one plays; nothing moves.</summary>
	public class Animation : Behaviour
	{
		public AnimationClip clip;
		private readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		public AnimationState this[string name]
		{
			get
			{
				if (!states.ContainsKey(name)) states[name] = new AnimationState { name = name, clip = new AnimationClip { name = name } };
				return states[name];
			}
		}
		public void CrossFade(string name, float fadeLength) { clip = this[name].clip; }
	}
	public class AnimationClip : Object { public float length = 1f; }
	public class AnimationState
	{
		public string name;
		public AnimationClip clip;
		public float length { get { return clip.length; } }
	}
	public class LineRenderer : Renderer
	{
		public readonly List<Vector3> positions = new List<Vector3>();
		public float startWidth, endWidth;
		public void SetVertexCount(int count)
		{
			while (positions.Count < count) positions.Add(Vector3.zero);
			if (positions.Count > count) positions.RemoveRange(count, positions.Count - count);
		}
		public void SetPosition(int index, Vector3 position) { positions[index] = position; }
		public void SetWidth(float start, float end) { startWidth = start; endWidth = end; }
	}

	public class TextMesh : Component
	{
		public string text = "";
		public Font font;
		public float characterSize = 1;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f, pitch = 1f, maxVolume = 1f;
		public bool loop;
		public bool isPlaying { get; private set; }
		/// <summary>
		/// Here isPlaying stays true until Stop or Pause, even for a clip that does not loop,
		/// unlike Unity, where it turns false once the clip ends.
		/// </summary>
		public void Play() { isPlaying = clip != null; }
		public void Stop() { isPlaying = false; }
		public void Pause() { isPlaying = false; }
		public void PlayOneShot(AudioClip clip) { }
		public void PlayOneShot(AudioClip clip, float volumeScale) { }
	}
	public static class AudioListener
	{
		public static float volume = 1f;
	}

	public class Camera : Behaviour
	{
		public float aspect = 4f / 3f;
		public float fov { get { return fieldOfView; } set { fieldOfView = value; } }
		public float depth, fieldOfView = 60, orthographicSize = 5, nearClipPlane = 0.3f, farClipPlane = 1000;
		public bool orthographic;
		public int cullingMask = -1;
		public Color backgroundColor = Color.black;
		public RenderTexture targetTexture;
		/// <summary>The viewport, as fractions of the screen.</summary>
		public Rect rect = new Rect(0, 0, 1, 1);
		public Rect pixelRect
		{
			get { return new Rect(rect.x * Screen.width, rect.y * Screen.height, rect.width * Screen.width, rect.height * Screen.height); }
			set { rect = new Rect(value.x / Screen.width, value.y / Screen.height, value.width / Screen.width, value.height / Screen.height); }
		}
		/// <summary>
		/// With no enabled camera tagged MainCamera, this falls back to the first enabled camera by
		/// depth, unlike Unity, which then gives null.
		/// </summary>
		public static Camera main { get { return allCameras.FirstOrDefault(c => c.tag == "MainCamera") ?? allCameras.FirstOrDefault(); } }
		public static Camera[] allCameras
		{
			get { return Object.FindObjectsOfType(typeof(Camera)).Cast<Camera>().Where(c => c.enabled).OrderBy(c => c.depth).ToArray(); }
		}
		/// <summary>A ray from the camera through a screen point: it hits what the host points at.</summary>
		public Ray ScreenPointToRay(Vector3 position)
		{
			Vector3 v = ScreenToViewportPoint(position) - new Vector3(0.5f, 0.5f, 0);
			if (orthographic)
				return new Ray(transform.position + transform.rotation * new Vector3(v.x * 2 * orthographicSize * aspect, v.y * 2 * orthographicSize, 0), transform.forward) { fromMouse = true };
			float h = 2f * (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2f);
			return new Ray(transform.position, transform.rotation * new Vector3(v.x * h * aspect, v.y * h, 1)) { fromMouse = true };
		}
		/// <summary>A viewport point (0..1 across the view, z the distance) in the world, for a perspective camera.</summary>
		public Vector3 ViewportToWorldPoint(Vector3 position)
		{
			float h = 2f * position.z * (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2f), w = h * aspect;
			var local = new Vector3((position.x - 0.5f) * w, (position.y - 0.5f) * h, position.z);
			return transform.position + transform.rotation * local;
		}
		public Vector3 ScreenToViewportPoint(Vector3 position)
		{
			Rect p = pixelRect;
			return new Vector3((position.x - p.x) / p.width, (position.y - p.y) / p.height, position.z);
		}
	}

	public static class GL
	{
		public const int LINES = 1, QUADS = 7;
		public static void Begin(int mode) { }
		public static void End() { }
		public static void Vertex(Vector3 v) { }
		public static void Color(Color c) { }
	}

	public static class Gizmos
	{
		public static Color color;
		public static void DrawLine(Vector3 from, Vector3 to) { }
		public static void DrawWireCube(Vector3 center, Vector3 size) { }
		public static void DrawWireSphere(Vector3 center, float radius) { }
	}

	public static class QualitySettings
	{
		public static int currentLevel = 3;
		public static void IncreaseLevel() { if (currentLevel < 5) currentLevel++; }
		public static void DecreaseLevel() { if (currentLevel > 0) currentLevel--; }
	}

	public class TextAsset : Object
	{
		public string text { get; private set; }
		public byte[] bytes { get { return System.Text.Encoding.UTF8.GetBytes(text); } }
		/// <summary>A text asset holding the given text, as the host hands it to a scene.</summary>
		public TextAsset(string name, string text) { this.name = name; this.text = text; }
	}

	public static class Resources
	{
		/// <summary>Reads a text asset under the data folder's Resources folder.</summary>
		public static Object Load(string path, Type type) { return type.IsInstanceOfType(Load(path)) ? Load(path) : null; }
		public static Object Load(string path)
		{
			string file = Directory.Exists(Folder) ? Directory.GetFiles(Folder, "*", SearchOption.AllDirectories)
				.FirstOrDefault(f => f.Substring(Folder.Length + 1).Replace('\\', '/').Split('.')[0] == path) : null;
			return file == null ? null : new TextAsset(path, File.ReadAllText(file));
		}
		private static string Folder { get { return Path.Combine(Application.dataPath, "Resources"); } }
	}

	/// <summary>
	/// A plain text file that lists its asset names, one a line; the first is the main asset. Each
	/// asset loads as a blank Texture2D of that name.
	/// </summary>
	public class AssetBundle : Object
	{
		private readonly List<string> names;
		internal AssetBundle(string text)
		{
			names = text.Split('\n').Select(l => l.Trim()).Where(l => l.Length > 0).ToList();
		}
		public Object mainAsset { get { return names.Count == 0 ? null : Load(names[0]); } }
		public bool Contains(string name) { return names.Contains(name); }
		public Object Load(string name) { return names.Contains(name) ? new Texture2D(name, 1024, 1448) : null; }
		public Object Load(string name, Type type) { return Load(name); }
		public void Unload(bool unloadAllLoadedObjects) { }
	}

	/// <summary>Reads file:// URLs from disk and http:// URLs with a real request, at once.</summary>
	public class WWW
	{
		public string url { get; private set; }
		public string error { get; private set; }
		public byte[] bytes { get; private set; } = new byte[0];
		public bool isDone { get { return true; } }
		public float progress { get { return 1f; } }
		public string data { get { return System.Text.Encoding.UTF8.GetString(bytes); } }
		public string text { get { return data; } }

		public WWW(string url)
		{
			this.url = url;
			try
			{
				if (url.StartsWith("file://")) bytes = File.ReadAllBytes(url.Substring("file://".Length));
				else using (var client = new System.Net.WebClient()) bytes = client.DownloadData(url);
			}
			catch (Exception e) { error = e.Message; Debug.Log("WWW error: " + url + ": " + e.Message); }
		}
		/// <summary>
		/// The texture is a blank 64 by 64 placeholder named after the URL's file, and the
		/// downloaded bytes are ignored, unlike Unity, which decodes them into the image.
		/// </summary>
		public Texture2D texture { get { return new Texture2D(Path.GetFileNameWithoutExtension(url)); } }
		public void Dispose() { }
		public MovieTexture movie { get { string n = Path.GetFileNameWithoutExtension(url.Replace('\\', '/')); return new MovieTexture { name = n, audioClip = new AudioClip { name = n } }; } }
		public AssetBundle assetBundle { get { return error == null ? new AssetBundle(data) : null; } }
	}
}
