// Stand-in for the Unity engine: the player's services (time, screen, input, application, saves,
// log). The calls marked stand-in only are the host's, in place of a phone.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;

namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime { get { return Engine.FrameTime; } }
		public static float time { get { return (float)Engine.now; } }
		public static int frameCount { get { return Engine.frame; } }
	}

	public static class Screen
	{
		/// <summary>
		/// Fixed at 1136 by 640 here, where Unity reports the device's own screen size.
		/// </summary>
		public static int width { get { return 1136; } }
		public static int height { get { return 640; } }
	}

	public enum TouchPhase { Began, Moved, Ended }

	public struct Touch
	{
		public TouchPhase phase;
		public Vector2 position;
	}

	public enum KeyCode { Escape, T }

	public static class Input
	{
		static readonly List<Touch> touches = new List<Touch>();
		static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();

		public static Vector3 acceleration { get; private set; }
		public static int touchCount { get { return touches.Count; } }
		public static Touch GetTouch(int index) { return touches[index]; }
		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }

		/// <summary>Stand-in only: one finger at a place, or none.</summary>
		public static void SetTouch(TouchPhase phase, Vector2 position)
		{
			touches.Clear();
			touches.Add(new Touch { phase = phase, position = position });
		}
		/// <summary>Stand-in only: the phone's acceleration in g.</summary>
		public static void SetAcceleration(Vector3 a) { acceleration = a; }
		/// <summary>Stand-in only: the key is down for the next frame.</summary>
		public static void PressKey(KeyCode key) { down.Add(key); }

		// A lifted finger is gone the frame after it ended.
		internal static void EndFrame()
		{
			down.Clear();
			touches.RemoveAll(t => t.phase == TouchPhase.Ended);
		}
		internal static void Reset()
		{
			touches.Clear();
			down.Clear();
			acceleration = new Vector3(0, 0, -1);
		}

		static Input() { Reset(); }
	}

	public enum NetworkReachability { NotReachable, ReachableViaLocalAreaNetwork }

	public enum SystemLanguage { English, ChineseTraditional, Korean, Japanese, Vietnamese, Indonesian, Unknown }

	public class AsyncOperation
	{
		internal string scene;
		public bool allowSceneActivation = true;
	}

	public static class Application
	{
		internal static bool reachable = true;

		public static void LoadLevel(string name) { Engine.LoadScene(name); }

		public static AsyncOperation LoadLevelAsync(string name)
		{
			return Engine.pending = new AsyncOperation { scene = name };
		}

		/// <summary>
		/// Quit only sets Engine.quit, while Unity's closes the player.
		/// </summary>
		public static void Quit() { Engine.quit = true; }

		/// <summary>From the process culture; Unity reports every Chinese as traditional.</summary>
		public static SystemLanguage systemLanguage
		{
			get
			{
				switch (CultureInfo.CurrentUICulture.TwoLetterISOLanguageName)
				{
					case "en": return SystemLanguage.English;
					case "zh": return SystemLanguage.ChineseTraditional;
					case "ko": return SystemLanguage.Korean;
					case "ja": return SystemLanguage.Japanese;
					case "vi": return SystemLanguage.Vietnamese;
					case "id": return SystemLanguage.Indonesian;
					default: return SystemLanguage.Unknown;
				}
			}
		}

		public static NetworkReachability internetReachability
		{
			get { return reachable ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable; }
		}

		/// <summary>Stand-in only: the phone's network.</summary>
		public static void SetInternetReachable(bool value) { reachable = value; }

		/// <summary>Renderer stand-in: a blank PNG of the screen's size times superSize.</summary>
		public static void CaptureScreenshot(string filename, int superSize)
		{
			int w = Screen.width * superSize, h = Screen.height * superSize;
			using (var file = File.Create(filename))
			{
				file.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
				var header = new MemoryStream();
				foreach (int v in new[] { w, h }) header.Write(BigEndian(v), 0, 4);
				header.Write(new byte[] { 8, 2, 0, 0, 0 }, 0, 5);
				Chunk(file, "IHDR", header.ToArray());
				var data = new MemoryStream();
				using (var z = new ZLibStream(data, CompressionLevel.Fastest, true))
				{
					byte[] row = new byte[1 + w * 3];
					for (int y = 0; y < h; y++) z.Write(row, 0, row.Length);
				}
				Chunk(file, "IDAT", data.ToArray());
				Chunk(file, "IEND", new byte[0]);
			}
		}

		static byte[] BigEndian(uint v) { return new[] { (byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v }; }
		static byte[] BigEndian(int v) { return BigEndian((uint)v); }

		static void Chunk(Stream s, string type, byte[] data)
		{
			byte[] body = System.Text.Encoding.ASCII.GetBytes(type).Concat(data).ToArray();
			uint crc = 0xffffffff;
			foreach (byte b in body)
			{
				crc ^= b;
				for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xedb88320 : crc >> 1;
			}
			s.Write(BigEndian(data.Length), 0, 4);
			s.Write(body, 0, body.Length);
			s.Write(BigEndian(~crc), 0, 4);
		}
	}

	/// <summary>Kept in memory; Save writes PlayerPrefs.txt in the working directory, read back on
	/// first use, so a second launch sees the first one's saves.</summary>
	public static class PlayerPrefs
	{
		const string FileName = "PlayerPrefs.txt";
		static Dictionary<string, string> prefs;

		static Dictionary<string, string> Prefs
		{
			get
			{
				if (prefs == null)
				{
					prefs = new Dictionary<string, string>();
					if (File.Exists(FileName))
						foreach (string line in File.ReadAllLines(FileName))
						{
							int tab = line.IndexOf('\t');
							if (tab > 0) prefs[line.Substring(0, tab)] = line.Substring(tab + 1);
						}
				}
				return prefs;
			}
		}

		public static bool HasKey(string key) { return Prefs.ContainsKey(key); }
		public static string GetString(string key, string defaultValue = "")
		{
			string v;
			return Prefs.TryGetValue(key, out v) ? v : defaultValue;
		}
		public static void SetString(string key, string value) { Prefs[key] = value; }
		public static float GetFloat(string key, float defaultValue = 0f)
		{
			float f;
			// GetFloat parses the stored string in the invariant culture, so a value set with
			// SetString as "1.5" reads back as 1.5, where Unity keeps floats and strings apart and
			// gives the default.
			return float.TryParse(GetString(key, null), NumberStyles.Float, CultureInfo.InvariantCulture, out f) ? f : defaultValue;
		}
		public static void Save() { File.WriteAllLines(FileName, Prefs.Select(p => p.Key + "\t" + p.Value)); }

		internal static void Reset(bool keepSaves)
		{
			prefs = keepSaves ? null : new Dictionary<string, string>();
		}
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogWarning(object message) { Console.WriteLine("[warning] " + message); }
		public static void LogError(object message) { Console.WriteLine("[error] " + message); }
	}

	public class WaitForSeconds
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
}
