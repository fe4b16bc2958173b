/*
 * Each frame, moves this object a fraction Time.fixedDeltaTime * 18 of the way toward target, so
 * it trails behind a moving target.
 */
using UnityEngine;

public class Hair_dummy : MonoBehaviour 
{
	private Transform myTransform;
    public Transform target;
	private int speed = 18;

	
	// Use this for initialization
	void Awake () 
	{
		myTransform = transform;
	}

	void Start ()
	{
		
	}
	
	// Update is called once per frame
	void Update () 
	{
		myTransform.position = Vector3.Lerp(myTransform.position, target.position, Time.fixedDeltaTime * speed);
	}
}
