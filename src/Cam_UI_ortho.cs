/*
 * Start is empty, so this component adds no behaviour to its camera.
 */
using UnityEngine;

public class Cam_UI_ortho : MonoBehaviour {

	void Start ()
    {
	}
}
