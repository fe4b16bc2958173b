/*
 * Each frame, turns this object so its forward axis points at the main camera, which is cached at
 * start.
 */
using UnityEngine;

public class Billboard : MonoBehaviour
{
	private Transform  myTransform;
	private Transform  mainCam;

	void Start()
	{
		myTransform = transform;
		mainCam = Camera.main.transform;
	}
	
	void Update()
	{
		myTransform.LookAt(mainCam);
	}
}
