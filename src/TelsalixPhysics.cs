/*
 * Draws a fixed label near the lower right of the GUI, placed and scaled with values read from the
 * CBDRQuizData on the same object.
 */
using UnityEngine;

public class TelsalixPhysics : MonoBehaviour {
  CBDRQuizData data;
  // Use this for initialization
  void Start () {
  }

  void Awake() {
    data = GetComponent<CBDRQuizData>();
  }
  
  void OnGUI() {
    GUI.depth = 10;
    GUI.matrix = data.nativeGuiScaling;
    GUI.color = new Color(0.5f, 0.9f, 0.7f, 1.0f);
    GUI.skin.label.fontSize = 28;
    GUI.Label(new Rect(data.native_width - 360, data.native_height - 50, 500, 150),
        "http://regatta.example");
  }
}
