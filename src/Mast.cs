using UnityEngine;

public class Mast : MonoBehaviour {

	// Use this for initialization
	private void Start () {
        // Reading material gives this renderer its own copy, so only the mast turns dark grey.
        this.GetComponent<Renderer>().material.color = new Color(0.2f, 0.2f, 0.2f, 0); 
    }
	
	// Update is called once per frame
	private void Update () {
		
	}
}
