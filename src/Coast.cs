/*
 * Scrolls this object's main texture sideways with the main camera's yaw, so a 90-degree turn
 * moves the offset by 0.5.
 */
using UnityEngine;

public class Coast : MonoBehaviour {
  public Transform cameraTransform;

  void Awake() {
    cameraTransform = GameObject.FindWithTag("MainCamera").GetComponent<Transform>();
  }
  
	void Update() {
    float camAngle = cameraTransform.eulerAngles.y;
    float texOffset = 2.0f * (camAngle) / 360.0f;
    this.GetComponent<Renderer>().material.SetTextureOffset("_MainTex", new Vector2(texOffset , 0.0f));
  }
}
