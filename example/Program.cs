// The engine's part of loading a scene of two boats: it creates the GameObjects, adds the scripts
// from src/, wires their fields as the scene would and runs a few seconds of frames under the
// stand-in engine (stubs/UnityEngine), printing what the scripts do.
using System;
using System.IO;
using UnityEngine;

// Tagged MainCamera so that a lookup by tag finds it. The loop below turns it to Red's heading
// each frame, and the coast's texture offset follows that yaw.
GameObject camera = new GameObject ("Main Camera");
camera.tag = "MainCamera";
GameObject coast = new GameObject ("Coast");
// The report reads the coast's texture offset from this Renderer's material, so the GameObject
// needs it.
coast.AddComponent<Renderer> ();
coast.AddComponent<Coast> ();
GameObject gui = new GameObject ("GUI");
// CBDRQuizData recomputes the GUI scaling matrix in each Update. The engine runs Update before
// OnGUI, so the label drawn in the same frame uses the current screen size.
gui.AddComponent<CBDRQuizData> ();
gui.AddComponent<TelsalixPhysics> ();
// Writes aScreenshot.png during the frame in which space is down.
new GameObject ("Screenshot").AddComponent<ScreenshotScript> ();
// Screen is static and starts at 1920×1080. Setting 1280×720 before the first frame makes the GUI
// scale 1280/1920 = 2/3 on both axes.
Screen.width = 1280;
Screen.height = 720;

// Blue starts 20 units along +x. In the tests a boat at 300 has right of way by tack over one at
// 60, so Blue starts with it.
Rig red = Rig.Load ("Red", new Vector3 (0, 0, 0), 60);
Rig blue = Rig.Load ("Blue", new Vector3 (20, 0, 0), 300);
// Auto-trim is on for Blue only, so the two boats trim differently.
blue.boat.setAutoTrim (true);
MultiBoatLogic redRules = red.boat.GetComponent<MultiBoatLogic> ();

// 250 frames of 0.02 s make five seconds; every 50th frame reports, at t = 1 to 5 s.
for (int frame = 1; frame <= 250; frame++) {
	// Pressed before RunFrame, the key is down during this frame only and is cleared at its end.
	if (frame == 25) Engine.PressKey ("space");
	// Lowering and raising each take about a second in the tests, so the sail is fully down for a
	// while before it is raised again.
	if (frame == 50) red.hoist.lower ();
	if (frame == 150) red.hoist.raise ();
	if (frame == 200) red.boat.turnLeft ();
	// The booms are set before the frame, so the sails' Update reads this frame's boom angle.
	foreach (Rig rig in new[] { red, blue }) rig.Trim ();
	camera.transform.eulerAngles = new Vector3 (0, red.boat.heading (), 0);
	Engine.RunFrame (0.02f);
	// Read after RunFrame, when the frame's Update has written the file; FileInfo.Length throws if
	// the file is missing.
	if (frame == 25) Console.WriteLine ("screenshot written: aScreenshot.png, " + new FileInfo ("aScreenshot.png").Length + " bytes (nothing renders here)");
	if (frame % 50 != 0) continue;

	Console.WriteLine ("t = " + Time.time.ToString ("F2") + " s");
	foreach (Rig rig in new[] { red, blue }) rig.Report ();
	int reason = 0;
	// reason is set through ref; any value but 1 is printed as the leeward case.
	bool rightOfWay = redRules.hasRightOfWayWrt (blue.boat, ref reason);
	Console.WriteLine ("  Red has right of way over Blue: " + rightOfWay + " (reason " + reason + (reason == 1 ? ": tacks differ" : ": same tack, leeward boat")
		+ "), bearing " + redRules.bearingAngle (blue.boat).ToString ("F1") + ", bearing rate " + redRules.bearingAngleRate (blue.boat).ToString ("F2"));
	// Lowering is checked before hoisting; once neither runs, isActive tells up from down.
	Console.WriteLine ("  Red mainsail twist " + red.main.twist.ToString ("F1") + ", hoist " + (red.hoist.isLowering ? "lowering" : red.hoist.isHoisting ? "hoisting" : red.hoist.isActive () ? "up" : "down")
		+ ", scale " + red.hoist.transform.localScale);
	Console.WriteLine ("  coast offset " + coast.GetComponent<Renderer> ().material.GetTextureOffset ("_MainTex"));
	// The label's top-left corner mapped through the GUI matrix gives its screen position; at
	// 960×540 the tests get (780, 515).
	Console.WriteLine ("  label \"" + GUI.lastLabelText + "\" at " + GUI.lastLabelMatrix.MultiplyPoint3x4 (new Vector3 (GUI.lastLabelRect.x, GUI.lastLabelRect.y, 0))
		+ " on " + Screen.width + "x" + Screen.height);
}

// One boat with its own GameObjects for hull, mast and sails: the stand-in has no parenting.
class Rig {
	public BoatLogic boat;
	public BermudaMembraneScript main;
	public Hoist hoist;
	/// <summary>
	/// Kept so that Trim can turn the jib's boom together with the mainsail's.
	/// </summary>
	Transform jibTrim;

	/// <summary>
	/// Start runs only at the first RunFrame, so the transforms and membrane set here after
	/// AddComponent are in place before any script starts.
	/// </summary>
	public static Rig Load (string name, Vector3 position, float heading) {
		Rig rig = new Rig ();
		GameObject boat = new GameObject (name);
		boat.transform.position = position;
		boat.AddComponent<Rigidbody> ();
		boat.AddComponent<PositionLerp> ();
		boat.AddComponent<MultiBoatLogic> ();
		rig.boat = boat.AddComponent<BoatLogic> ();
		rig.boat.setHeading (heading);
		Part<HullMesh> (name + " hull");
		Part<HullTopMesh> (name + " hull top");
		Part<HullInterior> (name + " hull interior");
		Part<Mast> (name + " mast");
		rig.main = Part<BermudaMembraneScript> (name + " mainsail");
		rig.main.boomTrimTransform = new GameObject (name + " boom trim").transform;
		rig.main.boomLiftRotationEmpty = new GameObject (name + " boom lift").transform;
		// Hoist goes on the mainsail's own GameObject and scales the membrane's localScale.
		rig.hoist = rig.main.gameObject.AddComponent<Hoist> ();
		rig.hoist.membrane = rig.main.gameObject;
		JibMembraneScript jib = Part<JibMembraneScript> (name + " jib");
		rig.jibTrim = jib.boomTrimTransform = new GameObject (name + " jib trim").transform;
		return rig;
	}

	/// <summary>
	/// Every part gets a MeshFilter, which the mesh scripts fill, and a Renderer whose material
	/// they may colour.
	/// </summary>
	static T Part<T> (string name) where T : Component {
		GameObject part = new GameObject (name);
		part.AddComponent<MeshFilter> ();
		part.AddComponent<Renderer> ();
		return part.AddComponent<T> ();
	}

	// As the scene's rig does: both booms follow the boat's boom angle.
	public void Trim () {
		// In the tests the boom angle equals a heading of 30, and is 45 at 90 and -45 at 300.
		Vector3 trim = new Vector3 (0, boat.boomAngle_varphi (), 0);
		main.boomTrimTransform.localEulerAngles = trim;
		jibTrim.localEulerAngles = trim;
	}

	/// <summary>
	/// Speed is the length of the Rigidbody's velocity; heading, tack, force and heel come from
	/// BoatLogic.
	/// </summary>
	public void Report () {
		Console.WriteLine ("  " + boat.gameObject.name + ": heading " + boat.heading ().ToString ("F1") + (boat.onStarboardTack () ? " (starboard tack)" : " (port tack)")
			+ ", position " + boat.transform.position + ", speed " + boat.GetComponent<Rigidbody> ().velocity.magnitude.ToString ("F2")
			+ ", force " + boat.force_f ().ToString ("F2") + ", heel " + boat.heelScalar_h ().ToString ("F2"));
	}
}
