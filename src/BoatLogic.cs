/*
 * Holds one boat's heading in degrees, tiller, mainsheet setting and auto-trim flag, and each
 * frame turns them into forces on the Rigidbody. Heading 0 points along +z, against the steady -z
 * drift. Trim, heel and force queries pass the boom angle chosen by auto-trim or the mainsheet to
 * BoatLogicLib.
 */
using UnityEngine;

public class BoatLogic : MonoBehaviour {
    public const float ironsDelPhi = 5f;
    private const float tillerResponseFactor = 30f;
    private const float tillerCutoff = 0.08f;
    private const float downwindDrift = 10f;
    private const float propulsiveForceCoefficient = 150f;

 

    public float m_heading;
	private float m_mainSheetWinchScalar_w;
	public float m_tiller;
	public bool m_autoTrim;
  
	public bool tillerIsGripped;

	private BoatLogic () {
        m_autoTrim = false;
		m_mainSheetWinchScalar_w = 0.5f;// Half boom out
		m_heading = 0;
        tillerIsGripped = false;
    }

	public bool onStarboardTack (){
		return BoatLogicLib.onStarboardTack(m_heading);
	}

    public void setAutoTrim (bool autoTrim) {
        m_autoTrim = autoTrim;
    }

	public bool recommendSpinnaker(){
		// True within about 31.8 degrees of heading 180, where the cosine drops below -0.85.
		if (Mathf.Cos (Mathf.PI * m_heading / 180) < -0.85) return true;
		else return false;
	}

	public bool autoTrim(){
        return m_autoTrim;
	}
	public float tiller() {
		return m_tiller;
	}
	public void setTiller(float tiller){
		m_tiller = Mathf.Clamp(tiller,-1,1);
	}
	public void tillerHardOver(){
		// Starboard tack means headings strictly between 180 and 360, so exactly 0 and 180 give
		// -1.
		if(onStarboardTack())
			m_tiller = 1;
		else
			m_tiller = -1;
	}
	public float heading(){
		return m_heading;
	}
	public float mainsheetWinchScalar_w(){
		return m_mainSheetWinchScalar_w;
	}
	public void setMainsheetWinchScalar_w (float w) {
		m_mainSheetWinchScalar_w = w;
	}
	public float boomAngle_varphi() {
        return m_autoTrim ? BoatLogicLib.autoBoomAngle_varphi(m_heading, ironsDelPhi) : BoatLogicLib.manualBoomAngle_varphi(m_mainSheetWinchScalar_w, m_heading);
	}
	public float trimScalar_t(){
		return BoatLogicLib.trimScalar_t(boomAngle_varphi(),m_heading, ironsDelPhi);
	}
	public float heelScalar_h () {
		return BoatLogicLib.heelScalar_h(boomAngle_varphi(),m_heading, ironsDelPhi);
	}
	public float force_f(){
		return BoatLogicLib.force_f(boomAngle_varphi(), m_heading, ironsDelPhi);
	}
	public void setHeading (float heading){
		m_heading = heading;
	}
	private void UpdateHeading(){
		// Wraps into 0..360 for headings above -360: -5 from turnLeft at 0 becomes 355.
		m_heading = (360 + m_heading ) % 360;
	}
	public void turnRight(){
		setHeading(m_heading + ironsDelPhi);
	}
	public void turnLeft(){
		setHeading (m_heading - ironsDelPhi);
	}


	public void fallOffToLee () {
		if (m_heading > 0 && m_heading < 180) {
			m_heading += downwindDrift;
		} else {
			m_heading -= downwindDrift;
		}
	}

	// Update is called once per frame
	private void Update () {
        // Requires a PositionLerp on the same object; nothing updates while it lerps.
        if (this.GetComponent<PositionLerp>().isLerping()) {
            return; // Cannot drive while falling
        }
        UpdateHeading();
		// Propulse vessel
		float ang = Mathf.PI *m_heading / 180;
		
        // Within about 18 degrees of heading 0, auto-trim steers away 10 degrees per frame: 5
        // becomes 15, 355 becomes 345, and 0 becomes -10, which wraps to 350 next frame.
        if (Mathf.Cos (ang) > 0.95 && m_autoTrim) {
			fallOffToLee();
        }
		
        // Heading turns +z toward +x, so thrust points along (sin, 0, cos), scaled by frame time.
        GetComponent<Rigidbody>().AddForce( propulsiveForceCoefficient * Time.deltaTime * force_f() * new Vector3(Mathf.Sin(ang), 0, Mathf.Cos(ang)));
        GetComponent<Rigidbody>().AddForce(0 ,0, -downwindDrift *Time.deltaTime);
    }
}
