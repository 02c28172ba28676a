// Stand-in for the Unity engine: the Resources folder copied beside the program, JsonUtility and PlayerPrefs,
// which keeps its values in a file beside the program.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		public string text;
	}

	public static class Resources
	{
		static string Find(string path)
		{
			string dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
			return Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
		}

		/// <summary>A .json gives a TextAsset, a .wav an AudioClip; a missing asset gives null.</summary>
		public static Object Load(string path)
		{
			string file = Find(path);
			string name = Path.GetFileName(path);
			switch (Path.GetExtension(file ?? ""))
			{
				case ".json":
					return new TextAsset { name = name, text = File.ReadAllText(file) };
				case ".wav":
					return new AudioClip { name = name, length = WavLength(File.ReadAllBytes(file)) };
			}
			return null;
		}

		public static Object Load(string path, Type systemTypeInstance)
		{
			Object asset = Load(path);
			return systemTypeInstance.IsInstanceOfType(asset) ? asset : null;
		}

		/// <summary>A .png sprite sheet cut into square frames named file_i; a missing one gives none.</summary>
		public static T[] LoadAll<T>(string path) where T : Object
		{
			string file = Find(path);
			if (file == null || Path.GetExtension(file) != ".png") return new T[0];
			byte[] png = File.ReadAllBytes(file);
			int width = BitConverter.ToInt32(png.Skip(16).Take(4).Reverse().ToArray(), 0);
			int height = BitConverter.ToInt32(png.Skip(20).Take(4).Reverse().ToArray(), 0);
			// Unity returns the sprites its importer sliced; this stub assumes one horizontal
			// strip of square frames, width / height of them, and gives sprites with only a name.
			return Enumerable.Range(0, width / height).Select(i => new Sprite { name = Path.GetFileName(path) + "_" + i }).OfType<T>().ToArray();
		}

		static float WavLength(byte[] wav)
		{
			int bytesPerSecond = BitConverter.ToInt32(wav, 28);
			for (int at = 12; at + 8 <= wav.Length; at += 8 + BitConverter.ToInt32(wav, at + 4))
			{
				if (Encoding.ASCII.GetString(wav, at, 4) == "data") return BitConverter.ToInt32(wav, at + 4) / (float)bytesPerSecond;
			}
			return 0;
		}
	}

	public static class JsonUtility
	{
		/// <summary>Fills the public fields of a new T.</summary>
		public static T FromJson<T>(string json)
		{
			return JsonSerializer.Deserialize<T>(json, new JsonSerializerOptions { IncludeFields = true });
		}
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, string> values;

		static string FilePath { get { return Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.json"); } }

		static Dictionary<string, string> Values
		{
			get
			{
				if (values == null)
				{
					values = File.Exists(FilePath)
						? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath))
						: new Dictionary<string, string>();
				}
				return values;
			}
		}

		public static string GetString(string key, string defaultValue)
		{
			return Values.TryGetValue(key, out string value) ? value : defaultValue;
		}

		public static void SetString(string key, string value)
		{
			Values[key] = value;
			// In this stub each SetString writes the whole file at once, whereas Unity keeps
			// changes in memory until PlayerPrefs.Save or the application quits.
			File.WriteAllText(FilePath, JsonSerializer.Serialize(values));
		}

		public static void DeleteAll()
		{
			values = new Dictionary<string, string>();
			File.Delete(FilePath);
		}
	}
}
