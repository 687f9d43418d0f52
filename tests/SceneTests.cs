/*
 * Tests the scene's other scripts: sails, hoist, hull meshes, mast colour, screenshot key, GUI
 * label and coast, each on a fresh scene. Each test builds a GameObject with a MeshFilter and a
 * Renderer and sets the fields the scene would wire. It runs at least one frame, so Start has
 * built meshes and set values before they are read. Static state that one test changes (Screen,
 * Console output) is put back in a finally block.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class SceneTests {
	public SceneTests () {
		Engine.NewScene ();
	}

	/// <summary>
	/// Gives every part the MeshFilter and Renderer that the scripts fill and colour, as the
	/// example's Rig.Part does.
	/// </summary>
	static T Add<T> (string name) where T : Component {
		GameObject gameObject = new GameObject (name);
		gameObject.AddComponent<MeshFilter> ();
		gameObject.AddComponent<Renderer> ();
		return gameObject.AddComponent<T> ();
	}

	static Vector3 Trim (float y) {
		return new Vector3 (0, y, 0);
	}

	[Fact]
	public void MainsailTwistsWithTheBoomAndMirrors () {
		BermudaMembraneScript sail = Add<BermudaMembraneScript> ("mainsail");
		sail.boomTrimTransform = new GameObject ("boomTrim").transform;
		sail.boomLiftRotationEmpty = new GameObject ("boomLift").transform;
		// The first frame runs Start, which builds the sail mesh: 20 vertices and 48 indices, i.e.
		// 16 triangles.
		Engine.RunFrame (0.02f);
		Mesh mesh = sail.GetComponent<MeshFilter> ().mesh;
		Assert.Equal (20, mesh.vertices.Length);
		Assert.Equal (48, mesh.triangles.Length);
		Assert.Equal (0, sail.twist, 3);
		// Both faces: the front and back copies of the luff head face opposite ways.
		Assert.Equal (1, mesh.normals[1].z, 3);
		Assert.Equal (-1, mesh.normals[11].z, 3);

		// With a boom trim of 90 the twist is 40.52. The sail's own yaw follows the twist, and the
		// boom lift turns 7.35 about z.
		sail.boomTrimTransform.localEulerAngles = Trim (90);
		Engine.RunFrame (0.02f);
		Assert.Equal (40.52f, sail.twist, 2);
		Assert.Equal (40.52f, sail.transform.localEulerAngles.y, 2);
		Assert.Equal (0.45f, mesh.vertices[19].z, 2);
		Assert.Equal (7.35f, sail.boomLiftRotationEmpty.localEulerAngles.z, 2);

		sail.boomTrimTransform.localEulerAngles = Trim (-90);
		Engine.RunFrame (0.02f);
		// A trim of -90 gives the mirrored twist of -40.52.
		Assert.Equal (-40.52f, sail.twist, 2);
	}

	[Fact]
	public void JibKeepsItsFootParallelAndFluttersWhenSlack () {
		JibMembraneScript jib = Add<JibMembraneScript> ("jib");
		jib.boomTrimTransform = new GameObject ("jibTrim").transform;
		jib.boomTrimTransform.localEulerAngles = Trim (90);
		Engine.RunFrame (0.02f);
		Mesh mesh = jib.GetComponent<MeshFilter> ().mesh;
		Assert.Equal (20, mesh.vertices.Length);
		Assert.Equal (48, mesh.triangles.Length);
		// The clew pair turns 4 x 10 degrees; the foot is kept parallel by 90 + 40.
		Assert.Equal (130, jib.transform.localEulerAngles.y, 2);
		Vector3 inner = mesh.vertices[2];
		Engine.RunFrame (0.05f);
		// A frame of a different length leaves the inner vertex where it was, so a fully trimmed
		// jib holds still.
		Assert.Equal (inner.z, mesh.vertices[2].z, 5);

		jib.boomTrimTransform.localEulerAngles = Trim (-90);
		Engine.RunFrame (0.02f);
		// A trim of -90 gives a yaw of 50, the same 40 degrees on the other side of 90.
		Assert.Equal (50, jib.transform.localEulerAngles.y, 2);

		// 30 degrees of trim twists 2.5, under 3: the inner vertices move from frame to frame.
		jib.boomTrimTransform.localEulerAngles = Trim (30);
		Engine.RunFrame (0.02f);
		inner = mesh.vertices[2];
		Engine.RunFrame (0.05f);
		Assert.NotEqual (inner.z, mesh.vertices[2].z, 3);
	}

	[Fact]
	public void HoistLowersThenRaisesOverASecondEach () {
		Hoist hoist = Add<Hoist> ("mainsail");
		hoist.membrane = hoist.gameObject;
		// After 0.5 s of lowering, the x scale is 0.5.
		hoist.lower ();
		Engine.RunFrame (0.25f);
		Engine.RunFrame (0.25f);
		Assert.Equal (0.5f, hoist.transform.localScale.x, 2);
		// Calling lower and then raise while lowering does not reverse it: 0.55 s later the sail
		// is fully down and inactive.
		hoist.lower ();
		hoist.raise ();
		Engine.RunFrame (0.25f);
		Engine.RunFrame (0.3f);
		Assert.False (hoist.isActive ());
		Assert.Equal (0, hoist.transform.localScale.y);

		// raise makes the sail active at once. It scales only y, so after 0.5 s the scale is (1,
		// 0.5, 1).
		hoist.raise ();
		Assert.True (hoist.isActive ());
		Engine.RunFrame (0.5f);
		Assert.Equal (new Vector3 (1, 0.5f, 1).ToString (), hoist.transform.localScale.ToString ());
		// After 1.1 s in all, y is clamped at 1 and hoisting has stopped.
		Engine.RunFrame (0.6f);
		Assert.Equal (1, hoist.transform.localScale.y);
		Assert.False (hoist.isHoisting);
	}

	[Fact]
	public void HullMeshesAreBuiltOnStart () {
		HullMesh hull = Add<HullMesh> ("hull");
		HullTopMesh top = Add<HullTopMesh> ("hullTop");
		HullInterior interior = Add<HullInterior> ("hullInterior");
		Engine.RunFrame (0.02f);
		Mesh sides = hull.GetComponent<MeshFilter> ().mesh;
		Assert.Equal (20, sides.vertices.Length);
		// The sides are 20 vertices and 42 indices, i.e. 14 triangles.
		Assert.Equal (42, sides.triangles.Length);
		// The stern of the left strip, then the transom's far corner.
		Assert.Equal ("(-0.16, 0.00, -0.80)", sides.vertices[6].ToString ());
		Assert.Equal ("(0.16, 0.30, -0.80)", sides.vertices[19].ToString ());
		// Each side faces outward across the width, the transom astern.
		Assert.Equal ("(-1.00, 0.00, 0.00)", sides.normals[1].ToString ());
		Assert.Equal ("(1.00, 0.00, 0.00)", sides.normals[9].ToString ());
		Assert.Equal ("(0.00, 0.00, -1.00)", sides.normals[19].ToString ());
		Mesh deck = top.GetComponent<MeshFilter> ().mesh;
		Assert.Equal ("(-0.16, 0.30, -0.80)", deck.vertices[20].ToString ());
		Assert.Equal ("(0.16, 0.30, -0.80)", deck.vertices[21].ToString ());
		Assert.Equal ("(-0.13, 0.31, -0.30)", interior.GetComponent<MeshFilter> ().mesh.vertices[0].ToString ());
	}

	[Fact]
	public void MastTurnsDarkGrey () {
		Mast mast = Add<Mast> ("mast");
		Engine.RunFrame (0.02f);
		Color color = mast.GetComponent<Renderer> ().material.color;
		// Red and blue are both exactly 0.2.
		Assert.Equal (0.2f, color.r);
		Assert.Equal (0.2f, color.b);
	}

	[Fact]
	public void SpaceKeyWritesAScreenshot () {
		new GameObject ("screenshot").AddComponent<ScreenshotScript> ();
		// The file is deleted first, so its existence afterwards proves that the space frame wrote
		// it.
		File.Delete ("aScreenshot.png");
		TextWriter console = Console.Out;
		StringWriter printed = new StringWriter ();
		Console.SetOut (printed);
		try {
			Engine.RunFrame (0.02f);
			// No key is down in the first frame, so nothing may be written yet.
			Assert.False (File.Exists ("aScreenshot.png"));
			Engine.PressKey ("space");
			Engine.RunFrame (0.02f);
		} finally {
			// The console is restored even if a frame throws, so later tests still print normally.
			Console.SetOut (console);
		}
		Assert.True (File.Exists ("aScreenshot.png"));
		// The assert expects exactly the text that the script prints.
		Assert.Equal ("screenhot", printed.ToString ().Trim ());
	}

	[Fact]
	public void LabelIsScaledToTheScreen () {
		GameObject gui = new GameObject ("gui");
		gui.AddComponent<CBDRQuizData> ();
		gui.AddComponent<TelsalixPhysics> ();
		// Screen is static; half the native size makes CBDRQuizData's matrix scale both axes by
		// 0.5. The engine runs Update before OnGUI, so the label in the same frame already uses
		// that scale.
		Screen.width = 960;
		Screen.height = 540;
		try {
			Engine.RunFrame (0.02f);
		} finally {
			// Restores the defaults so later tests see 1920×1080.
			Screen.width = 1920;
			Screen.height = 1080;
		}
		Assert.Equal ("http://regatta.example", GUI.lastLabelText);
		Vector3 topLeft = GUI.lastLabelMatrix.MultiplyPoint3x4 (new Vector3 (GUI.lastLabelRect.x, GUI.lastLabelRect.y, 0));
		Assert.Equal ("(780.00, 515.00, 0.00)", topLeft.ToString ());
	}

	[Fact]
	public void CoastFollowsTheCamera () {
		GameObject camera = new GameObject ("camera");
		camera.tag = "MainCamera";
		// The camera is tagged MainCamera and turned 90 degrees before the frame in which the
		// coast updates.
		camera.transform.eulerAngles = new Vector3 (0, 90, 0);
		Coast coast = Add<Coast> ("coast");
		Engine.RunFrame (0.02f);
		// A 90 degree camera yaw gives an x offset of 0.5 and no y offset.
		Assert.Equal ("(0.50, 0.00)", coast.GetComponent<Renderer> ().material.GetTextureOffset ("_MainTex").ToString ());
	}
}
