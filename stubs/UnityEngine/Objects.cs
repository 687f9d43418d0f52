// Stand-in for the Unity engine, which does not run here: GameObjects and the components that the
// scripts use. There is no parenting, so world and local values are the same; nothing renders.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public class GameObject {
		internal static List<GameObject> all = new List<GameObject> ();
		internal List<Component> components = new List<Component> ();

		public string name;
		public string tag = "Untagged";
		public bool activeSelf { get; private set; }
		public Transform transform { get; private set; }

		public GameObject (string name) {
			this.name = name;
			activeSelf = true;
			all.Add (this);
			transform = AddComponent<Transform> ();
		}

		public void SetActive (bool value) { activeSelf = value; }

		// Components may have private constructors; Awake is sent at once.
		public T AddComponent<T> () where T : Component {
			T component = (T)Activator.CreateInstance (typeof (T), true);
			component.gameObject = this;
			components.Add (component);
			Engine.SendMessage (component, "Awake");
			return component;
		}

		public T GetComponent<T> () where T : Component {
			foreach (Component component in components) {
				if (component is T found) return found;
			}
			return null;
		}

		public static GameObject FindWithTag (string tag) {
			return all.Find (g => g.activeSelf && g.tag == tag);
		}
	}

	public class Component {
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }

		public T GetComponent<T> () where T : Component { return gameObject.GetComponent<T> (); }
	}

	public class MonoBehaviour : Component {
		internal bool started;

		public static void print (object message) { Console.WriteLine (message); }
	}

	public class Transform : Component {
		public Vector3 position;
		public Vector3 localEulerAngles;
		public Vector3 localScale = new Vector3 (1, 1, 1);
		public Vector3 eulerAngles {
			get { return localEulerAngles; }
			set { localEulerAngles = value; }
		}
	}

	public class Rigidbody : Component {
		public Vector3 velocity;
		public bool isKinematic;
		public float mass = 1;
		private Vector3 force;

		public void AddForce (Vector3 force) { this.force = this.force + force; }
		public void AddForce (float x, float y, float z) { AddForce (new Vector3 (x, y, z)); }

		// Forces gathered since the last step move a body that is not kinematic; then they are cleared.
		internal void Step (float length) {
			if (!isKinematic) {
				velocity = velocity + (length / mass) * force;
				transform.position = transform.position + length * velocity;
			}
			force = Vector3.zero;
		}
	}

	public class Mesh {
		public Vector3[] vertices = new Vector3[0];
		public Vector2[] uv;
		public Vector3[] normals;
		public int[] triangles = new int[0];

		// Each vertex gets the normalized sum of the normals of the triangles that use it.
		public void RecalculateNormals () {
			Vector3[] sums = new Vector3[vertices.Length];
			for (int i = 0; i + 2 < triangles.Length; i += 3) {
				Vector3 a = vertices[triangles[i]];
				Vector3 face = Vector3.Cross (vertices[triangles[i + 1]] - a, vertices[triangles[i + 2]] - a);
				for (int k = i; k < i + 3; k++) sums[triangles[k]] = sums[triangles[k]] + face;
			}
			normals = Array.ConvertAll (sums, n => n.normalized);
		}
	}

	public class MeshFilter : Component {
		public Mesh mesh;
	}

	public class Renderer : Component {
		public Material material = new Material ();
	}

	public class Material {
		public Color color;
		private Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2> ();

		public void SetTextureOffset (string name, Vector2 value) { offsets[name] = value; }
		public Vector2 GetTextureOffset (string name) {
			offsets.TryGetValue (name, out Vector2 value);
			return value;
		}
	}
}
