// Stand-in for the Unity engine, which does not run here: the frame loop that the engine runs over a
// loaded scene, and the clock, keys, screen, screenshots and GUI that the scripts reach. Nothing
// draws; what the GUI was last given is kept for the host to read.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public static class Engine {
		// One frame of the given length: Start once before a component's first Update, then
		// FixedUpdate, a physics step, Update and OnGUI, each only on active GameObjects.
		public static void RunFrame (float length) {
			Time.time += length;
			Time.deltaTime = length;
			List<GameObject> scene = GameObject.all.ToList ();
			List<MonoBehaviour> behaviours = scene.SelectMany (g => g.components).OfType<MonoBehaviour> ().ToList ();
			foreach (MonoBehaviour behaviour in behaviours.Where (b => !b.started && b.gameObject.activeSelf)) {
				behaviour.started = true;
				SendMessage (behaviour, "Start");
			}
			Send (behaviours, "FixedUpdate");
			foreach (Rigidbody body in scene.Where (g => g.activeSelf).SelectMany (g => g.components).OfType<Rigidbody> ()) {
				body.Step (length);
			}
			Send (behaviours, "Update");
			Send (behaviours, "OnGUI");
			Input.keysDown.Clear ();
		}

		// The key counts as pressed in the next frame only.
		public static void PressKey (string name) { Input.keysDown.Add (name); }

		// Unloads every GameObject, as loading a new scene does.
		public static void NewScene () { GameObject.all.Clear (); }

		private static void Send (List<MonoBehaviour> behaviours, string message) {
			foreach (MonoBehaviour behaviour in behaviours) {
				if (behaviour.gameObject.activeSelf) SendMessage (behaviour, message);
			}
		}

		// Messages are found by name whatever their access.
		internal static void SendMessage (Component component, string message) {
			component.GetType ().GetMethod (message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic,
				null, System.Type.EmptyTypes, null)?.Invoke (component, null);
		}
	}

	public static class Time {
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
	}

	public static class Input {
		internal static HashSet<string> keysDown = new HashSet<string> ();

		public static bool GetKeyDown (string name) { return keysDown.Contains (name); }
	}

	public static class Application {
		// Nothing renders here, so the screenshot is an empty file: a blank placeholder.
		public static void CaptureScreenshot (string filename, int superSize) { File.WriteAllBytes (filename, new byte[0]); }
	}

	public static class Screen {
		public static int width = 1920;
		public static int height = 1080;
	}

	public class GUIStyle {
		public int fontSize;
	}

	public class GUISkin {
		public GUIStyle label = new GUIStyle ();
	}

	public static class GUI {
		public static int depth;
		public static Matrix4x4 matrix;
		public static Color color;
		public static GUISkin skin = new GUISkin ();

		public static string lastLabelText;
		public static Rect lastLabelRect;
		public static Matrix4x4 lastLabelMatrix;

		public static void Label (Rect position, string text) {
			lastLabelText = text;
			lastLabelRect = position;
			lastLabelMatrix = matrix;
		}
	}
}
