/*
 * Spins this object about its own up axis at 400 degrees per second.
 */
using UnityEngine;

public class Helper : MonoBehaviour
{
	private Transform myTransform;

	// Use this for initialization
	void Awake () 
	{
		myTransform = transform;
	}
	
	// Update is called once per frame
	void Update () 
	{
		myTransform.Rotate (Vector3.up * Time.deltaTime * 400f);
	}
}
