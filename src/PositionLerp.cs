using UnityEngine;

public class PositionLerp : MonoBehaviour {

  private Vector3 initial;
  public Vector3 target;
  private float startTime;
  private float trajectoryLength;
  private bool m_isLerping;
  private float speed = 10.0f;

  void  Start () {
    m_isLerping = false;
  }
  
  public bool isLerping() { return m_isLerping; }
  
  public void lerpTo(Vector3 newTarget) {
    // Kinematic, so physics does not fight the direct position writes.
    this.GetComponent<Rigidbody>().isKinematic = true;
    target = newTarget;
    startTime = Time.time;
    initial = this.transform.position;
    trajectoryLength = Vector3.Distance(initial, target);
    m_isLerping = true;
  }

  void FixedUpdate()
  {
    if (m_isLerping)
    {
        float distCovered = (Time.time - startTime) * speed; 
        // The object moves at a constant 10 units per second, so a 25-unit trip takes 2.5 s.
        // A trip of no length ends at once.
        float fracJourney = trajectoryLength > 0 ? distCovered / trajectoryLength : 1.0f; 
      transform.position = Vector3.Lerp(initial, target, fracJourney);
      // stop lerping
      m_isLerping = fracJourney < 1.0f;
    }
  }
}
