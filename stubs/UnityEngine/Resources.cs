// Stand-in for the Unity engine (UnityEngine.Resources): the engine can't run here and there are no built assets;
// Load reads Assets/Resources/ (a font file, a PNG or JPEG image, a WAV sound) and otherwise answers null, or a
// blank placeholder where the project needs one: the default font, a silent sound of one second, and the
// "Prefabs/Offscreen" prefab, a GameObject with a Camera.
using System;
using System.IO;

namespace UnityEngine
{
	public sealed class Resources
	{
		private const float BLANK_SOUND_SECONDS = 1f;

		private Resources()
		{
		}

		public static Object Load(string path)
		{
			return Load(path, typeof(Object));
		}

		public static T Load<T>(string path) where T : Object
		{
			return Load(path, typeof(T)) as T;
		}

		private static string FindFile(string path)
		{
			string folder = StandIn.Host.ResourcesFolder;
			if (folder == null || path == null)
			{
				return null;
			}
			string full = Path.Combine(folder, path);
			string dir = Path.GetDirectoryName(full);
			if (!Directory.Exists(dir))
			{
				return null;
			}
			foreach (string file in Directory.GetFiles(dir, Path.GetFileName(full) + ".*"))
			{
				if (Path.GetFileNameWithoutExtension(file) == Path.GetFileName(full))
				{
					return file;
				}
			}
			return null;
		}

		private static Object Load(string path, Type type)
		{
			string file = FindFile(path);
			string name = Path.GetFileName(path);
			if (file != null)
			{
				string ext = Path.GetExtension(file).ToLowerInvariant();
				if ((ext == ".ttf" || ext == ".otf") && type.IsAssignableFrom(typeof(Font)))
				{
					return new Font(name);
				}
				if ((ext == ".png" || ext == ".jpg" || ext == ".jpeg") && type.IsAssignableFrom(typeof(Texture2D)))
				{
					Texture2D texture = new Texture2D(2, 2);
					texture.name = name;
					return texture.LoadImage(File.ReadAllBytes(file)) ? texture : null;
				}
				if ((ext == ".wav" || ext == ".ogg" || ext == ".mp3") && type.IsAssignableFrom(typeof(AudioClip)))
				{
					return new AudioClip(name, ext == ".wav" ? WavSeconds(file) : BLANK_SOUND_SECONDS);
				}
			}
			if (path == "Fonts/default" && type.IsAssignableFrom(typeof(Font)))
			{
				return new Font("default");
			}
			if (path == "Prefabs/Offscreen" && type.IsAssignableFrom(typeof(GameObject)))
			{
				GameObject prefab = new GameObject("Offscreen", false);
				prefab.components_.Add(new Camera { gameObject_ = prefab });
				return prefab;
			}
			if (type == typeof(AudioClip))
			{
				return new AudioClip(name, BLANK_SOUND_SECONDS);
			}
			return null;
		}

		private static float WavSeconds(string file)
		{
			try
			{
				byte[] data = File.ReadAllBytes(file);
				int byteRate = BitConverter.ToInt32(data, 28);
				return byteRate > 0 ? (data.Length - 44) / (float)byteRate : BLANK_SOUND_SECONDS;
			}
			catch (Exception)
			{
				return BLANK_SOUND_SECONDS;
			}
		}

		public static void UnloadAsset(Object assetToUnload)
		{
		}
	}
}
