/*
 * Compares this boat with another BoatLogic boat: it decides right of way, steers this boat by
 * changing its heading, tests whether the two are closing, and measures bearings. The steering
 * turns shrink with distance, and the projections use both Rigidbody velocities.
 */
using UnityEngine;

public class MultiBoatLogic : MonoBehaviour {
  const float lastDitchCutoffSigma = 1.5f;
  const float sigma = 1.0f;
  const float orientingForceFactor = 100.0f;
  private BoatLogic thisBoat;

  void Start() {
    thisBoat = this.GetComponent<BoatLogic>();
  }

  /// <summary>
  /// Different tacks set reason 1, and the boat on starboard tack has right of way; on the same
  /// tack reason is 2 and this boat yields unless the other boat's z is greater.
  /// </summary>
  public bool hasRightOfWayWrt(BoatLogic otherBoat, ref int reason) {
    if( ! thisBoat.onStarboardTack() && otherBoat.onStarboardTack() ) {
      reason = 1;
      return false;
    } else if( thisBoat.onStarboardTack() && ! otherBoat.onStarboardTack() ) {
      reason = 1;
      return true;
    } else {
      if( otherBoat.transform.position.z > transform.position.z ) {
        reason = 2;
        return true;
      } else {
        reason = 2;
        return false;
      }
    }
  }
  
  public void avoid(BoatLogic otherBoat) {
    float headingToSet;
    // The moment is above 0.8 only when both relative bearings are near 0 or 180 degrees; both at
    // 20 degrees give about 0.78, so the antiparallel turn is used.
    if ( Mathf.Abs( quadrupoleMoment(otherBoat) ) > 0.8f ) {
      headingToSet = quadrupolarTorque(otherBoat);
    } else {
      headingToSet = antiparallelTorque(otherBoat);
    }
    thisBoat.setHeading(thisBoat.heading() + headingToSet);
  }

  private float antiparallelTorque(BoatLogic otherBoat) {
    float outerFactor;
    // Within one sigma the turn is zero; at range 2 it is 100/8 = 12.5 times the sine of the
    // heading difference.
    if ( rangeSigma(otherBoat) > 1.0f ) {
      outerFactor = (orientingForceFactor / Mathf.Pow( rangeSigma(otherBoat), 3.0f) );
    } else {
      outerFactor = 0.0f;
    }
    return outerFactor * Mathf.Sin( Mathf.PI * ( thisBoat.heading() - otherBoat.heading() ) / 180.0f );
  }

  private float quadrupoleMoment(BoatLogic otherBoat) {
    float factorOne = Mathf.Cos( Mathf.PI * relativeBearing(otherBoat) / 180.0f );
    float factorTwo = Mathf.Cos( Mathf.PI * reciprocalRelativeBearing(otherBoat) / 180.0f );
    // Product of squared cosines, so the result lies between 0 and 1.
    return factorOne * factorOne * factorTwo * factorTwo;
  }

  /// <summary>
  /// Gives a positive turn whatever the headings, for example 25 degrees at range 2 and none within
  /// one sigma.
  /// </summary>
  private float quadrupolarTorque(BoatLogic otherBoat) {
    float outerFactor;
    if ( rangeSigma(otherBoat) > 1.0f ) {
      outerFactor = (orientingForceFactor / Mathf.Pow( rangeSigma(otherBoat), 2.0f));
    } else {
      outerFactor = 0.0f;
    }
    return outerFactor;
  }

  public float reciprocalRelativeBearing(BoatLogic otherBoat) {
    return Vector3.Angle(transform.position - otherBoat.transform.position,
        otherBoat.GetComponent<Rigidbody>().velocity);
  }

  public float relativeBearing(BoatLogic otherBoat) {
    return Vector3.Angle(otherBoat.transform.position - transform.position,
        GetComponent<Rigidbody>().velocity);
  }
  
  /// <summary>
  /// With sigma at 1, this equals the plain distance.
  /// </summary>
  public float rangeSigma(BoatLogic otherBoat) {
    return Vector3.Distance(transform.position, otherBoat.transform.position) / sigma;
  }

  public void orientAntiparallelWrt(BoatLogic otherBoat) {
    float innerPart;
    // Unlike antiparallelTorque, this applies full strength within one sigma, up to 100 degrees at
    // a 90-degree heading difference.
    if ( rangeSigma(otherBoat) > 1.0f ) {
      innerPart = (1.0f / Mathf.Pow( rangeSigma(otherBoat), 3.0f ) );
    } else {
      innerPart = 1.0f;
    }
    float outerPart = innerPart * Mathf.Sin( Mathf.PI * ( thisBoat.heading() - otherBoat.heading() ) / 180.0f );
    thisBoat.setHeading( thisBoat.heading() + orientingForceFactor * outerPart );
  }

  public bool isApproaching(BoatLogic otherBoat) {
    float rangeAtSigma = rangeSigma(otherBoat);
    float distFuture = Vector3.Distance( this.transform.position + 0.1f * GetComponent<Rigidbody>().velocity,
        otherBoat.transform.position + 0.1f * otherBoat.GetComponent<Rigidbody>().velocity);
    // Compares the distance 0.1 s ahead with the present range; a negative change means the boats
    // are closing.
    float rateChange = distFuture - rangeAtSigma;
    return rateChange < 0;
  }
  
  public float projectedBearingAngle(BoatLogic otherBoat) {
    return bearingAngle(this.transform.position + GetComponent<Rigidbody>().velocity,
        otherBoat.transform.position + otherBoat.GetComponent<Rigidbody>().velocity);
  }

  public float bearingAngleRate(BoatLogic otherBoat) {
    float someSmallDt = 0.01f;
    // This sample uses positions projected 0.01 s ahead along each velocity.
    float bearingPast = bearingAngle(this.transform.position + someSmallDt * GetComponent<Rigidbody>().velocity,
        otherBoat.transform.position + someSmallDt * otherBoat.GetComponent<Rigidbody>().velocity);
    float bearingPresent = bearingAngle(this.transform.position,
        otherBoat.transform.position);
    // Wrapped into -180..180, so a bearing that crosses 0/360 changes by little.
    float changeInBearing = (bearingPresent - bearingPast + 540.0f) % 360.0f - 180.0f;
    // Gives the size of the change, not its direction: a change of 0.5 degrees returns 50.
    return orientingForceFactor * Mathf.Abs(changeInBearing);
  }

  public float bearingAngle(BoatLogic otherBoat) {
    return bearingAngle(this.transform.position, otherBoat.transform.position);
  }

  /// <summary>
  /// Measures the bearing clockwise from +z over 0 to 360; a target at (-1, 0, 1) first gives 45,
  /// then becomes 315.
  /// </summary>
  private float bearingAngle(Vector3 originPosition, Vector3 objectPosition) {
    float angle = Vector3.Angle(
        objectPosition - originPosition,
        Vector3.forward);
    if ( objectPosition.x < originPosition.x ) {
      angle = 360.0f - angle;
    }

    return angle;
  }
}
