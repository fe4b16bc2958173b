using UnityEngine;

public class Cam_3gUI : MonoBehaviour {

    Transform myTransform;
	
	// Use this for initialization
	void Start ()
    {
        myTransform = transform;
		// Fixed 60 degree field and 0.625 aspect, whatever the screen shape.
		camera.projectionMatrix = Matrix4x4.Perspective(60f, 0.625f, 0.3f, 30f);
	}
	
	// Update is called once per frame
	void Update ()
    {
	
	}
}
