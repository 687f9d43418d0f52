using UnityEngine;

public class CBDRQuizData : MonoBehaviour {
  // The GUI is laid out in this native size and scaled to the screen by nativeGuiScaling.
  public float native_width = 1920;
  public float native_height = 1080;
  public Matrix4x4 nativeGuiScaling;

  void Update() {
    nativeGuiScaling = Matrix4x4.Scale(new Vector3(Screen.width / native_width, Screen.height / native_height, 1));
  }
}
