using UnityEngine;

public class Cam_UI : MonoBehaviour {

	// Use this for initialization
	void Start ()
    {
		// Fixed 80 degree field and 0.625 aspect, whatever the screen shape.
		camera.projectionMatrix = Matrix4x4.Perspective(80f, 0.625f, 0.3f, 30f);
	}
}
