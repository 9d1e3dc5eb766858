// Stand-in for the Unity engine, not Unity itself: the values, components and services that the
// scripts call, with no rendering; sounds and effects that play are noted in Host.played.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine {

	public struct Vector2 {

		public float x, y;

		public Vector2 (float x, float y) {
			this.x = x;
			this.y = y;
		}
	}

	public struct Vector3 {

		public float x, y, z;

		public Vector3 (float x, float y, float z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 operator * (Vector3 v, float d) => new Vector3 (v.x * d, v.y * d, v.z * d);
	}

	public struct Rect {

		public float x, y, width, height;

		public Rect (float x, float y, float width, float height) {
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}

		public float yMin => y;
	}

	public struct Bounds {

		public Vector3 size;
	}

	public struct Color {

		public float r, g, b, a;
	}

	public enum KeyCode { Escape, Space }

	public class Renderer : Component {

		public bool enabled = true;
		public string sortingLayerName;
		public int sortingLayerID, sortingOrder;

		/// <summary>
		/// Its sprite's size times the object's scale.
		/// </summary>
		public Bounds bounds {
			get {
				Vector3 s = (this as SpriteRenderer)?.sprite?.bounds.size ?? default, l = transform.localScale;
				return new Bounds { size = new Vector3 (s.x * l.x, s.y * l.y, s.z * l.z) };
			}
		}
	}

	public class SpriteRenderer : Renderer {

		public Sprite sprite;
		public Color color = new Color { r = 1, g = 1, b = 1, a = 1 };
	}

	/// <summary>
	/// A sprite of one world unit a side.
	/// </summary>
	public class Sprite : Object {

		public Bounds bounds = new Bounds { size = new Vector3 (1, 1, 0) };
	}

	public class AudioClip : Object {
	}

	public class AudioSource : Behaviour {

		public AudioClip clip;

		public void Play () => Host.played.Add (gameObject.name + (clip ? " " + clip.name : ""));
	}

	public class ParticleSystem : Component {

		public void Play () => Host.played.Add (gameObject.name);
	}

	public class Collider2D : Behaviour {
	}

	public class Animator : Behaviour {

		readonly Dictionary<string, int> ints = new Dictionary<string, int> ();

		public void SetInteger (string name, int value) => ints[name] = value;

		public int GetInteger (string name) => ints.GetValueOrDefault (name);
	}

	public class Camera : Behaviour {

		/// <summary>
		/// Fixed at 16:9 unless set; in Unity a camera's aspect follows the screen.
		/// </summary>
		public float aspect = 16f / 9f, orthographicSize = 5f;

		/// <summary>
		/// The first active camera of any tag, unlike Unity, which returns the first enabled camera
		/// tagged MainCamera.
		/// </summary>
		public static Camera main => (Camera)Object.FindObjectsOfType (typeof (Camera)).FirstOrDefault ();
	}

	public class RectTransform : Component {

		public Vector2 sizeDelta;
	}

	public static class Random {

		static readonly System.Random random = new System.Random ();

		public static int Range (int min, int max) => random.Next (min, max);
	}

	public static class Mathf {

		public static float Min (float a, float b) => Math.Min (a, b);

		public static int Max (int a, int b) => Math.Max (a, b);
	}

	public static class Time {

		public static float deltaTime, time, timeScale = 1f, realtimeSinceStartup;
	}

	public static class Input {

		internal static KeyCode? down;

		public static bool GetKeyDown (KeyCode key) => down == key;
	}

	public static class Debug {

		public static void Log (object message) => Console.Error.WriteLine (message);
	}

	public static class Resources {

		/// <summary>
		/// The file Resources/path.* of the output folder, or null.
		/// </summary>
		public static Object Load (string path) {
			string dir = Path.Combine (AppContext.BaseDirectory, "Resources", Path.GetDirectoryName (path));
			return Directory.Exists (dir) ? Asset (Directory.GetFiles (dir, Path.GetFileName (path) + ".*").FirstOrDefault ()) : null;
		}

		/// <summary>
		/// An AudioClip for a .wav or .mp3 file, a Sprite for a .png one, named after the file.
		/// </summary>
		internal static Object Asset (string file) {
			string name = Path.GetFileNameWithoutExtension (file);
			return !File.Exists (file) ? null : Path.GetExtension (file).ToLower () switch {
				".png" => new Sprite { name = name },
				".wav" or ".mp3" => new AudioClip { name = name },
				_ => null
			};
		}
	}

	public static class Application {

		public static string loadedLevelName;
		public static readonly string persistentDataPath = Directory.CreateDirectory (Path.Combine (Path.GetTempPath (), "persistentDataPath")).FullName;

		public static void LoadLevel (string name) => Host.load (name);

		public static AsyncOperation LoadLevelAsync (int index) => LoadLevelAsync (Host.levels[index].name);

		/// <summary>
		/// Its progress climbs a quarter a frame; at the top the level loads.
		/// </summary>
		public static AsyncOperation LoadLevelAsync (string name) {
			AsyncOperation op = new AsyncOperation { level = name };
			Host.loading.Add (op);
			return op;
		}

		/// <summary>
		/// Writes a blank one-pixel PNG: nothing is rendered here.
		/// </summary>
		public static void CaptureScreenshot (string filename) {
			File.WriteAllBytes (filename, Convert.FromBase64String ("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAAAAAA6fptVAAAACklEQVR4nGNgAAAAAgABSK+kcQAAAABJRU5ErkJggg=="));
		}
	}

	public class AsyncOperation {

		public bool isDone;
		public float progress;
		internal string level;
	}

	public class WaitForSeconds {

		internal readonly float seconds;

		public WaitForSeconds (float seconds) {
			this.seconds = seconds;
		}
	}

	public class WaitForEndOfFrame {
	}

	public class WWW {

		readonly string path;

		public WWW (string url) {
			path = new Uri (url).LocalPath;
		}

		/// <summary>
		/// threeD is ignored here, and the clip is only a named object made from the file's
		/// extension, unlike Unity, which decodes the downloaded audio.
		/// </summary>
		public AudioClip GetAudioClip (bool threeD) => Resources.Asset (path) as AudioClip;
	}

	public static class PlayerPrefs {

		static readonly Dictionary<string, int> ints = new Dictionary<string, int> ();

		/// <summary>
		/// Values live only in memory and are lost when the process ends, unlike Unity, which keeps
		/// them between runs; a missing key gives 0 in both.
		/// </summary>
		public static int GetInt (string key) => ints.GetValueOrDefault (key);

		public static void SetInt (string key, int value) => ints[key] = value;
	}
}
