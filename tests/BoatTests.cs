using UnityEngine;
using Xunit;

// The engine's scene and clock are static, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class BoatTests {
	public BoatTests () {
		// xUnit builds a new instance for each test, so each test starts with no GameObjects left
		// over from the one before; Time.time is not reset.
		Engine.NewScene ();
	}

	// A boat as the scene holds it.
	static BoatLogic Boat (Vector3 position, float heading) {
		// Builds the same components as the example's Rig.Load, but without the hull, mast and
		// sail parts.
		GameObject boat = new GameObject ("boat");
		boat.transform.position = position;
		boat.AddComponent<Rigidbody> ();
		boat.AddComponent<PositionLerp> ();
		boat.AddComponent<MultiBoatLogic> ();
		BoatLogic logic = boat.AddComponent<BoatLogic> ();
		logic.setHeading (heading);
		return logic;
	}

	static void RunFrames (int count, float length) {
		for (int i = 0; i < count; i++) Engine.RunFrame (length);
	}

	[Fact]
	public void SailingPushesAlongHeadingAndDriftsDownWind () {
		BoatLogic boat = Boat (Vector3.zero, 90);
		RunFrames (50, 0.02f);
		// Force 150 * 0.02 * 0.834 along +x and 10 * 0.02 along -z each frame, moving the boat from the
		// next physics step on: 1225 frame-steps in all.
		Assert.Equal (1.225f, boat.transform.position.x, 2);
		// The same 1225 frame-steps with a force of 0.2: 1225 × 0.02 × 0.02 × 0.2 = 0.098.
		Assert.Equal (-0.098f, boat.transform.position.z, 3);

		// setHeading alone keeps -5 (see the steering test); it is the frame that wraps it into
		// 0..360, giving 355.
		boat.setHeading (-5);
		Engine.RunFrame (0.02f);
		Assert.Equal (355, boat.heading ());

		// With auto-trim on, a heading of 10 is moved to 20 within one frame and then held there.
		boat.setAutoTrim (true);
		boat.setHeading (10);
		Engine.RunFrame (0.02f);
		Assert.Equal (20, boat.heading ());
		Engine.RunFrame (0.02f);
		Assert.Equal (20, boat.heading ());
	}

	[Fact]
	public void SteeringMovesHeadingAndTiller () {
		BoatLogic boat = Boat (Vector3.zero, 0);
		// Heading grows clockwise from +z towards +x, so a right turn adds.
		boat.turnRight ();
		Assert.Equal (5, boat.heading ());
		boat.turnLeft ();
		boat.turnLeft ();
		Assert.Equal (-5, boat.heading ());

		// The tiller is clamped to -1..1: 3 gives 1 and -2 gives -1.
		boat.setTiller (3);
		Assert.Equal (1, boat.tiller ());
		boat.setTiller (-2);
		Assert.Equal (-1, boat.tiller ());
		boat.setHeading (300);
		// Hard over goes to 1 at a heading of 300 and to -1 at 60.
		boat.tillerHardOver ();
		Assert.Equal (1, boat.tiller ());
		boat.setHeading (60);
		boat.tillerHardOver ();
		Assert.Equal (-1, boat.tiller ());

		boat.setHeading (0);
		// Falling off turns 10 degrees: 0 goes to -10, 90 to 100 and 180 to 170, so the direction
		// depends on the heading.
		boat.fallOffToLee ();
		Assert.Equal (-10, boat.heading ());
		boat.setHeading (90);
		boat.fallOffToLee ();
		Assert.Equal (100, boat.heading ());
		boat.setHeading (180);
		boat.fallOffToLee ();
		Assert.Equal (170, boat.heading ());
	}

	[Fact]
	public void SailStateFollowsTrimAndHeading () {
		BoatLogic boat = Boat (Vector3.zero, 30);
		// A fresh boat has a boom angle equal to its heading of 30, with no trim and no heel.
		Assert.Equal (30, boat.boomAngle_varphi ());
		Assert.Equal (0, boat.trimScalar_t ());
		Assert.Equal (0, boat.heelScalar_h ());
		boat.setHeading (90);
		Assert.Equal (45, boat.boomAngle_varphi ());
		// At a heading of 90 the boom angle is 45, the force is 0.834 and the heel is 0.321.
		Assert.Equal (0.834f, boat.force_f (), 3);
		Assert.Equal (0.321f, boat.heelScalar_h (), 3);
		boat.setHeading (300);
		Assert.Equal (-45, boat.boomAngle_varphi ());
		boat.setMainsheetWinchScalar_w (1f / 18);
		boat.setHeading (180);
		// The winch setting of 1/18 at a heading of 180 gives a trim of about 0.37.
		Assert.Equal (0.37f, boat.trimScalar_t (), 2);

		// With auto-trim the force becomes 0.50, and the boom angles become 40 at 45 and -55 at
		// 300.
		boat.setAutoTrim (true);
		Assert.Equal (0.50f, boat.force_f (), 2);
		boat.setHeading (45);
		Assert.Equal (40, boat.boomAngle_varphi ());
		boat.setHeading (300);
		Assert.Equal (-55, boat.boomAngle_varphi ());
		Assert.Equal (0.6f, BoatLogicLib.trimScalar_t (27, 30, BoatLogic.ironsDelPhi), 4);
	}

	[Fact]
	public void TackAndSpinnakerFollowHeading () {
		// 0 and 360 both count as port tack, and -90 counts as starboard like 270, so headings are
		// wrapped before the tack is decided.
		foreach (float port in new float[] { 0, 90, 180, 360, -200 }) Assert.False (BoatLogicLib.onStarboardTack (port));
		foreach (float starboard in new float[] { 270, -90 }) Assert.True (BoatLogicLib.onStarboardTack (starboard));
		BoatLogic boat = Boat (Vector3.zero, 150);
		// The spinnaker is recommended at a heading of 150 but not at 145.
		Assert.True (boat.recommendSpinnaker ());
		boat.setHeading (145);
		Assert.False (boat.recommendSpinnaker ());
	}

	[Fact]
	public void CellReflectTurnsBackOnlyWhenLeavingTheCell () {
		// The first argument is the heading, then x and z. The result is the reversed heading only
		// when the boat is outside the cell and still heading away from it. Otherwise it is -1:
		// when the boat already faces back (270 at x = 11) or is inside (5, 5).
		Assert.Equal (270, BoatLogicLib.CellReflectHeading (90, 11, 0, 0, 0, 10));
		Assert.Equal (90, BoatLogicLib.CellReflectHeading (270, -11, 0, 0, 0, 10));
		Assert.Equal (180, BoatLogicLib.CellReflectHeading (0, 0, 11, 0, 0, 10));
		Assert.Equal (0, BoatLogicLib.CellReflectHeading (180, 0, -11, 0, 0, 10));
		Assert.Equal (-1, BoatLogicLib.CellReflectHeading (270, 11, 0, 0, 0, 10));
		Assert.Equal (-1, BoatLogicLib.CellReflectHeading (90, 5, 5, 0, 0, 10));
	}

	[Fact]
	public void HomingAimsAtTheOriginOutsideTheRadius () {
		// Inside the radius the result is -1. Outside it is the heading that points at the origin,
		// e.g. from (10, 0) along -x, which is 270.
		Assert.Equal (-1, BoatLogicLib.HomingAlignHeading (1, 1, 5));
		Assert.Equal (315, BoatLogicLib.HomingAlignHeading (10, -10, 5), 3);
		Assert.Equal (225, BoatLogicLib.HomingAlignHeading (10, 10, 5), 3);
		Assert.Equal (270, BoatLogicLib.HomingAlignHeading (10, 0, 5), 3);
	}

	// Two boats whose Start has run; kinematic, so only the velocities given here count.
	static MultiBoatLogic[] Pair (Vector3 a, float headingA, Vector3 velocityA, Vector3 b, float headingB, Vector3 velocityB) {
		BoatLogic[] boats = { Boat (a, headingA), Boat (b, headingB) };
		Vector3[] velocities = { velocityA, velocityB };
		// The bodies are made kinematic before the frame, so the physics step never moves them.
		foreach (BoatLogic boat in boats) boat.GetComponent<Rigidbody> ().isKinematic = true;
		// One frame runs Start for both boats. The velocities are set afterwards, so the methods
		// read exactly the values given.
		Engine.RunFrame (0.02f);
		for (int i = 0; i < 2; i++) boats[i].GetComponent<Rigidbody> ().velocity = velocities[i];
		return new MultiBoatLogic[] { boats[0].GetComponent<MultiBoatLogic> (), boats[1].GetComponent<MultiBoatLogic> () };
	}

	[Fact]
	public void RightOfWayGoesToStarboardTackThenToLeeward () {
		int reason = 0;
		// The boat at 300 has right of way over the boat at 60, with reason 1, and the reverse
		// call gives false, also with reason 1.
		MultiBoatLogic[] pair = Pair (Vector3.zero, 300, Vector3.zero, new Vector3 (0, 0, 5), 60, Vector3.zero);
		BoatLogic[] boats = { pair[0].GetComponent<BoatLogic> (), pair[1].GetComponent<BoatLogic> () };
		Assert.True (pair[0].hasRightOfWayWrt (boats[1], ref reason));
		Assert.Equal (1, reason);
		Assert.False (pair[1].hasRightOfWayWrt (boats[0], ref reason));
		Assert.Equal (1, reason);

		// On the same tack the boat at the origin beats the one at z = 5 with reason 2. Once they
		// share a position, neither side gets it.
		boats[0].setHeading (60);
		Assert.True (pair[0].hasRightOfWayWrt (boats[1], ref reason));
		Assert.Equal (2, reason);
		Assert.False (pair[1].hasRightOfWayWrt (boats[0], ref reason));
		boats[1].transform.position = Vector3.zero;
		Assert.False (pair[0].hasRightOfWayWrt (boats[1], ref reason));
	}

	[Fact]
	public void BearingsOfACollisionCourseHoldSteady () {
		// A moves +z from (0, 0, -10) and B moves -x from (10, 0, 0); both reach the origin at t =
		// 10 s. The line from A to B is (10, 0, 10): bearing 45, range 10√2 ≈ 14.142.
		MultiBoatLogic[] pair = Pair (new Vector3 (0, 0, -10), 0, new Vector3 (0, 0, 1), new Vector3 (10, 0, 0), 270, new Vector3 (-1, 0, 0));
		BoatLogic other = pair[1].GetComponent<BoatLogic> ();
		Assert.Equal (45, pair[0].bearingAngle (other), 3);
		Assert.Equal (225, pair[1].bearingAngle (pair[0].GetComponent<BoatLogic> ()), 3);
		Assert.Equal (45, pair[0].projectedBearingAngle (other), 3);
		Assert.Equal (45, pair[0].relativeBearing (other), 3);
		Assert.Equal (45, pair[0].reciprocalRelativeBearing (other), 3);
		Assert.Equal (14.142f, pair[0].rangeSigma (other), 3);
		Assert.True (pair[0].isApproaching (other));
		Assert.True (pair[0].bearingAngleRate (other) < 0.1f);

		// With B moving +x the range opens, so the boats are no longer approaching and the bearing
		// starts to swing.
		other.GetComponent<Rigidbody> ().velocity = new Vector3 (1, 0, 0);
		Assert.False (pair[0].isApproaching (other));
		Assert.True (pair[0].bearingAngleRate (other) > 1);

		// Dead ahead, the bearing crosses 0/360 one way and not the other: the rate is the same.
		other.transform.position = Vector3.zero;
		float rate = pair[0].bearingAngleRate (other);
		other.GetComponent<Rigidbody> ().velocity = new Vector3 (-1, 0, 0);
		Assert.Equal (rate, pair[0].bearingAngleRate (other), 1);
	}

	[Fact]
	public void AvoidTurnsAwayHeadOnAndAlignsAbeam () {
		// Head-on at a range of 2, avoid turns A from 0 to 25.
		MultiBoatLogic[] headOn = Pair (Vector3.zero, 0, new Vector3 (0, 0, 1), new Vector3 (0, 0, 2), 180, new Vector3 (0, 0, -1));
		headOn[0].avoid (headOn[1].GetComponent<BoatLogic> ());
		Assert.Equal (25, headOn[0].GetComponent<BoatLogic> ().heading (), 3);

		MultiBoatLogic[] abeam = Pair (Vector3.zero, 90, new Vector3 (0, 0, 1), new Vector3 (2, 0, 0), 0, new Vector3 (0, 0, 1));
		abeam[0].avoid (abeam[1].GetComponent<BoatLogic> ());
		// Abeam at a range of 2, avoid gives the same 102.5 that orientAntiparallelWrt gives for
		// this layout below. At a range of 0.5 a second call leaves it at 102.5.
		Assert.Equal (102.5f, abeam[0].GetComponent<BoatLogic> ().heading (), 3);
		abeam[1].GetComponent<BoatLogic> ().transform.position = new Vector3 (0.5f, 0, 0);
		abeam[0].avoid (abeam[1].GetComponent<BoatLogic> ());
		Assert.Equal (102.5f, abeam[0].GetComponent<BoatLogic> ().heading (), 3);
	}

	[Fact]
	public void OrientAntiparallelFallsOffWithRangeCubed () {
		MultiBoatLogic[] pair = Pair (Vector3.zero, 90, Vector3.zero, new Vector3 (2, 0, 0), 0, Vector3.zero);
		BoatLogic boat = pair[0].GetComponent<BoatLogic> ();
		pair[0].orientAntiparallelWrt (pair[1].GetComponent<BoatLogic> ());
		// At a range of 2 the turn is 12.5 degrees (90 to 102.5); at 0.5 it is 50 (30 to 80).
		Assert.Equal (102.5f, boat.heading (), 3);
		boat.setHeading (30);
		pair[1].transform.position = new Vector3 (0.5f, 0, 0);
		pair[0].orientAntiparallelWrt (pair[1].GetComponent<BoatLogic> ());
		Assert.Equal (80, boat.heading (), 3);
	}

	[Fact]
	public void LerpMovesTenUnitsASecondAndHoldsTheHelm () {
		BoatLogic boat = Boat (Vector3.zero, -5);
		// The first frame runs Start before the lerp begins.
		Engine.RunFrame (0.1f);
		boat.GetComponent<PositionLerp> ().lerpTo (new Vector3 (0, 0, 25));
		RunFrames (10, 0.1f);
		// Ten frames of 0.1 s at ten units a second reach z = 10 of the 25.
		Assert.Equal (10, boat.transform.position.z, 2);
		boat.setHeading (-5);
		RunFrames (14, 0.1f);
		Assert.True (boat.GetComponent<PositionLerp> ().isLerping ());
		// 2.4 s in, the boat is still lerping and the heading stays -5 unwrapped, unlike in the
		// sailing test, so the frame leaves the helm alone during a lerp.
		Assert.Equal (-5, boat.heading ());
		RunFrames (2, 0.1f);
		Assert.False (boat.GetComponent<PositionLerp> ().isLerping ());
		// After 2.6 s, more than the 2.5 s needed, the lerp has ended exactly at 25.
		Assert.Equal (25, boat.transform.position.z);

		// A trip of no length, in a frame in which no time passes, ends where it is.
		boat.GetComponent<PositionLerp> ().lerpTo (boat.transform.position);
		Engine.RunFrame (0);
		Assert.Equal (25, boat.transform.position.z);
	}
}
