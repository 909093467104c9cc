using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace Host
{
	/// <summary>Marks a scene setup: it builds the named scene's objects when the scene loads.</summary>
	[AttributeUsage(AttributeTargets.Method)]
	public sealed class SceneAttribute : Attribute
	{
		public readonly string Name;
		public SceneAttribute(string name) { Name = name; }
	}

	/// <summary>
	/// The scene setups: each makes only the objects, names, tags, layers, components and inspector
	/// values that the scripts look up, hands TextAssets from Assets/, and fills every art field left
	/// empty with a blank placeholder.
	/// </summary>
	public static partial class Scenes
	{
		/// <summary>The data folder: Assets/ of the checkout, or the GAME_DATA folder when set.</summary>
		public static string DataFolder
		{
			get
			{
				string set = Environment.GetEnvironmentVariable("GAME_DATA");
				if (!string.IsNullOrEmpty(set)) return set;
				for (string dir = AppDomain.CurrentDomain.BaseDirectory; dir != null; dir = Path.GetDirectoryName(dir))
					if (File.Exists(Path.Combine(dir, "Assembly-CSharp.csproj")))
						return Path.Combine(dir, "Assets");
				throw new DirectoryNotFoundException("No checkout above " + AppDomain.CurrentDomain.BaseDirectory);
			}
		}

		public static void Register()
		{
			foreach (MethodInfo m in typeof(Scenes).GetMethods(BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public))
				foreach (SceneAttribute a in m.GetCustomAttributes<SceneAttribute>())
				{
					MethodInfo setup = m;
					Engine.Scenes[a.Name] = () => { setup.Invoke(null, null); FillArt(); };
				}
		}

		/// <summary>A new object with the given components, at the top of the scene or under a parent.</summary>
		public static GameObject Make(string name, params Type[] components)
		{
			var go = new GameObject(name);
			foreach (Type t in components) go.AddComponent(t);
			return go;
		}

		public static GameObject Make(string name, Transform parent, params Type[] components)
		{
			GameObject go = Make(name, components);
			go.transform.parent = parent;
			return go;
		}

		/// <summary>The scene's music, which the music object kept across scenes plays.</summary>
		static void LevelMusic(string clip)
		{
			GameObject music = Make("LevelMusic", typeof(AudioSource));
			music.tag = "LevelMusic";
			music.audio.clip = new AudioClip { name = clip };
			music.audio.loop = true;
		}

		/// <summary>A text file of the data folder as a TextAsset.</summary>
		public static TextAsset Text(string file)
		{
			return new TextAsset(Path.GetFileNameWithoutExtension(file), File.ReadAllText(Path.Combine(DataFolder, file)));
		}

		public static Texture2D Blank(string name) { return new Texture2D(name); }

		/// <summary>
		/// Every art field of the scene's scripts left empty gets a blank placeholder named after the field;
		/// an array left empty is an empty array, as the engine's serializer leaves it.
		/// </summary>
		private static void FillArt()
		{
			foreach (GameObject go in Engine.Objects())
				foreach (MonoBehaviour b in go.GetComponents<MonoBehaviour>())
					for (Type t = b.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
						foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
						{
							if (f.GetValue(b) != null) continue;
							if (f.FieldType == typeof(Texture) || f.FieldType == typeof(Texture2D)) f.SetValue(b, Blank(f.Name));
							else if (f.FieldType == typeof(Font)) f.SetValue(b, new Font { name = f.Name });
							else if (f.FieldType == typeof(AudioClip)) f.SetValue(b, new AudioClip { name = f.Name });
							else if (f.FieldType == typeof(Material)) f.SetValue(b, new Material((Shader)null) { name = f.Name });
							else if (f.FieldType.IsArray) f.SetValue(b, Array.CreateInstance(f.FieldType.GetElementType(), 0));
						}
		}
	}
}
