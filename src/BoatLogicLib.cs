/*
 * Stateless sail physics in degrees: phi is the heading, and varphi is the boom angle, positive on
 * port tack and negative on starboard. Trim, force and heel all measure how far the boom sits from
 * the ideal angle, which is ironsDelPhi off the wind line. The two heading helpers return -1 when
 * no change is needed.
 */
using UnityEngine;

public class BoatLogicLib  {
	public static float boomMaxMag = 80;  // this is the maximum main boom horizontal angle either side of the centre line (peak trim) - assumed common for main and jib

	public static float manualBoomAngle_varphi (float mainSheetWinchScalar, float phi) {
		if (!onStarboardTack (phi)) {
			// With the mainsheet at 0.5 the boom goes 45 degrees out, capped by the angle off the
			// wind: phi 30 gives 30 and phi 300 gives -45.
			return Mathf.Min (90f * (1f - mainSheetWinchScalar), phi);
		} else {
			return -Mathf.Min (90f * (1f - mainSheetWinchScalar), 360 - phi);
		}
	}

	public static float autoBoomAngle_varphi (float phi, float ironsDelPhi) {
		if (!onStarboardTack (phi)) {
			// Ideal boom, at most 80 out: phi 45 gives 40, and phi 300 gives -55.
			return Mathf.Clamp (phi - ironsDelPhi, 0, boomMaxMag);
		} else {
			return Mathf.Clamp (ironsDelPhi + phi - 360, -boomMaxMag, 0);
		}
    }

	public static bool onStarboardTack (float phi) {
		return (((phi > 180) && (phi < 360)) || ((phi < 0 ) && (phi > -180)));
    }

	public static float excessTrimAngle (float varphi, float phi, float ironsDelPhi) {
		if (!onStarboardTack (phi)) {
			return phi - varphi - ironsDelPhi;
		} else {
			return 360 - phi + varphi - ironsDelPhi;
		}
    }

	public static float trimScalar_t (float varphi, float phi, float ironsDelPhi) {
		float excessTrim = excessTrimAngle (varphi, phi, ironsDelPhi);
		// At zero excess both branches give 1. Eased too far, the scalar falls linearly to 0 at
		// -ironsDelPhi and goes negative past it; sheeted too tight, it decays to exp(-1) at 90
		// degrees.
		if (excessTrim < 0) {
			return (ironsDelPhi + excessTrim)/ironsDelPhi;
		} else {
			return Mathf.Exp (-excessTrim / 90.0f);
		}
	}

	public static float force_f (float varphi, float phi, float ironsDelPhi) {
		float baseForce = trimScalar_t (varphi, phi, ironsDelPhi) * (0.3f + Mathf.Abs (Mathf.Sin (Mathf.PI * phi / 180)));
		
		// extra-power for when the wind is coming over the port side:
		float extraPower = 0;
		// At phi 180 with auto trim: varphi 80, excess 95, t 0.35, base 0.10, plus 0.4 * sin(100
		// degrees) = 0.39, giving 0.50.
		if (phi > 90 && phi < 270) {
			extraPower = - Mathf.Cos(Mathf.PI * phi / 180) * boomWindCrossProductMagnitude(varphi, phi);
		}		

		return baseForce + 0.4f * extraPower;
	}

	private static float boomWindCrossProductMagnitude (float varphi, float phi) {
		if (!onStarboardTack (phi)) {
			return Mathf.Sin(Mathf.PI * (-varphi +phi) / 180);
		} else {
			return Mathf.Sin(Mathf.PI * (varphi + 360 - phi) / 180);
		}
	}
	
	public static float heelScalar_h (float varphi, float phi, float ironsDelPhi) {
		float trim = trimScalar_t (varphi,  phi,  ironsDelPhi) * Mathf.Cos(Mathf.PI * varphi / 180);
		return Mathf.Clamp(trim * boomWindCrossProductMagnitude(varphi, phi), 0, 1);
	}

	public static float CellReflectHeading (float heading, float x, float z, float x0, float z0, float cellSize) {
		// Reflects only when the boat is beyond cellSize from (x0, z0) and still heading outward.
		// Crossing in x gives 360 - h (60 becomes 300); crossing in z gives 180 - h mod 360 (30
		// becomes 150).
		if (x - x0 > cellSize && heading < 180) {			
			return 360 - heading;
		} else if (x - x0 < -cellSize && heading > 180) {
			return 360 - heading;
		} else if (z - z0 > cellSize && ((heading +90) %360 < 180)) {
			return (540 - heading) %360;
		} else if (z - z0 < -cellSize && ((heading +90) %360 > 180)) {
			return (540 - heading) %360;
		} else {
			return -1;
		}
    }

	public static float HomingAlignHeading (float x, float z, float radius) {
		if (x*x + z*z < radius*radius) {
			return -1;
		} else {
			// Heading from (x, z) toward the origin: from (10, -10), atan gives -45, so the result
			// is 315.
			if (z < 0) {
				return (360 + 180*Mathf.Atan(x/z) / Mathf.PI) %360;
			} else {
				return (180 + 180*Mathf.Atan(x/z) / Mathf.PI) %360;
			}
		}
	}
}
