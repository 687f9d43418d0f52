/*
 * Animates this object's scale over one second. lower shrinks x and y to 0 and then deactivates
 * membrane; raise activates membrane and grows y from 0 to 1. Each call is ignored while its own
 * animation runs or when membrane is already in the target state.
 */
using UnityEngine;

public class Hoist : MonoBehaviour {

	public GameObject membrane;
	
	private float t0;

	public bool isLowering;
	public bool isHoisting;
	
	private void Awake () {
		isLowering = false;
		isHoisting = false;
	}
	
	public void lower () {
		if (!membrane.activeSelf) return;
		if (isLowering) return;
		t0 = Time.time;
		isLowering = true;
		isHoisting = false;
	}
	
	public void raise () {
		if (isHoisting) return;
		if (membrane.activeSelf) return;
		membrane.SetActive (true);
		t0 = Time.time;
		isHoisting = true;
		isLowering = false;
	}
	
	public bool isActive () {
		return membrane.activeSelf;
	}
	
	private void Update () {
		if (isLowering) {
			float scale_t = Mathf.Lerp (1f, 0f, Time.time - t0);
			isLowering = (scale_t > 0);
			if (!isLowering)
				membrane.SetActive (false);
			transform.localScale = new Vector3 (scale_t, scale_t, 1f);
		}
		if (isHoisting) {
			float scale_t = Mathf.Lerp (0f, 1f, Time.time - t0);
			isHoisting = (scale_t < 1f);
			transform.localScale = new Vector3 (1f, scale_t, 1f);
		}
	}
}
