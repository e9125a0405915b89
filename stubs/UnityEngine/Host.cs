// Stand-in for the Unity player: the player loop that the host runs a frame at a time, and the
// platform services the scripts call (Time, Input, Screen, Application, PlayerPrefs, SystemInfo,
// Debug, Resources). Host holds the host's own entry points.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace UnityEngine
{
	public static class Host
	{
		internal static readonly List<GameObject> roots = new List<GameObject>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly HashSet<Object> pendingDestroy = new HashSet<Object>();
		internal static KeyCode? keyUp, nextKeyUp;
		static float _fixedTime;

		public const float FIXED_DELTA_TIME = 0.02f;

		public static bool HasQuit { get; internal set; }

		public static IEnumerable<GameObject> Roots
		{
			get { return roots.ToArray(); }
		}

		// The key is reported released during the next frame.
		public static void SetKeyUp(KeyCode key)
		{
			nextKeyUp = key;
		}

		public static void RunFrame(float deltaTime)
		{
			Time.deltaTime = deltaTime;
			Time.time += deltaTime;
			keyUp = nextKeyUp;
			nextKeyUp = null;
			foreach (MonoBehaviour mb in behaviours.ToArray())
			{
				if (mb.Running && !mb.started)
				{
					mb.started = true;
					mb.Send(1);
				}
			}
			while (_fixedTime + FIXED_DELTA_TIME <= Time.time)
			{
				_fixedTime += FIXED_DELTA_TIME;
				Send(3);
			}
			Send(2);
			foreach (Coroutine co in coroutines.ToArray())
			{
				if (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy || !co.Step())
					coroutines.Remove(co);
			}
			DestroyPending();
		}

		static void Send(int message)
		{
			foreach (MonoBehaviour mb in behaviours.ToArray())
			{
				if (mb.Running && mb.started)
					mb.Send(message);
			}
		}

		static void DestroyPending()
		{
			foreach (Object obj in pendingDestroy.ToArray())
			{
				GameObject go = obj as GameObject;
				Component c = obj as Component;
				if (go != null)
				{
					Transform parent = go.transform.parent;
					if (parent != null)
						parent.children.Remove(go.transform);
					roots.Remove(go);
					go.MarkDestroyed();
				}
				else if (c != null)
				{
					c.gameObject.components.Remove(c);
				}
				obj.destroyed = true;
			}
			pendingDestroy.Clear();
			behaviours.RemoveAll(mb => mb.destroyed);
		}
	}

	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
	}

	public enum KeyCode
	{
		None,
		Escape
	}

	public static class Input
	{
		public static bool GetKeyUp(KeyCode key)
		{
			return Host.keyUp == key;
		}
	}

	public static class Screen
	{
		/// <summary>
		/// Screen size is fixed here at 1080 by 1920; Unity reports the real screen or window.
		/// </summary>
		public static int width
		{
			get { return 1080; }
		}

		public static int height
		{
			get { return 1920; }
		}
	}

	public enum SystemLanguage
	{
		Chinese,
		ChineseSimplified,
		ChineseTraditional,
		English
	}

	public static class Application
	{
		public static int targetFrameRate;

		public static SystemLanguage systemLanguage
		{
			get
			{
				string culture = System.Globalization.CultureInfo.CurrentCulture.Name;
				// Any culture starting with zh gives ChineseSimplified and all others English;
				// Unity reports the device language from its full list.
				return culture.StartsWith("zh") ? SystemLanguage.ChineseSimplified : SystemLanguage.English;
			}
		}

		public static string persistentDataPath
		{
			get
			{
				// Unity gives a fixed platform folder and reads no environment variable; here
				// GAME_DATA, when set, chooses the folder.
				string path = Environment.GetEnvironmentVariable("GAME_DATA");
				if (string.IsNullOrEmpty(path))
					path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "GamesGraphicsMedia", "Game");
				Directory.CreateDirectory(path);
				return path;
			}
		}

		public static void OpenURL(string url)
		{
			Console.WriteLine("open url: " + url);
		}

		public static void Quit()
		{
			Console.WriteLine("quit");
			Host.HasQuit = true;
		}
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Console.WriteLine(message);
		}
	}

	public static class SystemInfo
	{
		public static string deviceUniqueIdentifier
		{
			get
			{
				byte[] hash = SHA1.HashData(Encoding.UTF8.GetBytes(Environment.MachineName + "/" + Environment.UserName));
				return Convert.ToHexString(hash).ToLowerInvariant();
			}
		}
	}

	// Saved as one JSON object (key to int or string) in persistentDataPath/PlayerPrefs.json.
	public static class PlayerPrefs
	{
		static Dictionary<string, JsonElement> _prefs;

		static string FilePath
		{
			get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); }
		}

		static Dictionary<string, JsonElement> Prefs
		{
			get
			{
				if (_prefs == null)
				{
					_prefs = File.Exists(FilePath)
						? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(FilePath))
						: new Dictionary<string, JsonElement>();
				}
				return _prefs;
			}
		}

		public static int GetInt(string key, int defaultValue)
		{
			JsonElement value;
			return Prefs.TryGetValue(key, out value) && value.ValueKind == JsonValueKind.Number ? value.GetInt32() : defaultValue;
		}

		public static string GetString(string key, string defaultValue)
		{
			JsonElement value;
			return Prefs.TryGetValue(key, out value) && value.ValueKind == JsonValueKind.String ? value.GetString() : defaultValue;
		}

		public static void SetInt(string key, int value)
		{
			Set(key, JsonSerializer.SerializeToElement(value));
		}

		public static void SetString(string key, string value)
		{
			Set(key, JsonSerializer.SerializeToElement(value));
		}

		static void Set(string key, JsonElement value)
		{
			Prefs[key] = value;
			// The file is rewritten on every set; Unity keeps changes in memory until
			// PlayerPrefs.Save or quit.
			File.WriteAllText(FilePath, JsonSerializer.Serialize(Prefs, new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping }));
		}
	}

	// Loads from the output's Resources/ folder; what is not there loads as a blank placeholder.
	public static class Resources
	{
		static readonly Dictionary<string, Object> _loaded = new Dictionary<string, Object>();

		public static T Load<T>(string path) where T : Object
		{
			Object obj;
			if (!_loaded.TryGetValue(typeof(T).Name + ":" + path, out obj))
			{
				obj = LoadNew(typeof(T), path);
				_loaded[typeof(T).Name + ":" + path] = obj;
			}
			return (T)obj;
		}

		static Object LoadNew(Type type, string path)
		{
			string full = Path.Combine(AppContext.BaseDirectory, "Resources", path);
			string file = Directory.Exists(Path.GetDirectoryName(full))
				? Directory.GetFiles(Path.GetDirectoryName(full), Path.GetFileName(full) + ".*").FirstOrDefault()
				: null;
			if (type == typeof(TextAsset))
				return file == null ? null : new TextAsset { name = path, text = File.ReadAllText(file) };
			// A missing prefab or other asset loads as a placeholder here, while Unity's
			// Resources.Load returns null; only a TextAsset gives null.
			if (type == typeof(GameObject))
				return new GameObject(path, true) { asset = true };
			Object placeholder = (Object)Activator.CreateInstance(type);
			placeholder.name = path;
			return placeholder;
		}
	}
}
