/*
 * Each frame, eases this object's rotation toward facing away from target, by a step of
 * Time.fixedDeltaTime * speed; at 0.02 and 15 that is 30% of the gap.
 */
using UnityEngine;

public class Hair_bone : MonoBehaviour 
{
	private Transform myTransform;
	public Transform target;
	public float speed = 15f;
	
	
	//////////////////////////////////////////////////////////////////////////////////////////
	// Awake.
	//
	void Awake()
	{
		myTransform = transform;
	}

	// Use this for initialization
	void Start () 
	{
		
	}
	
	// Update is called once per frame
	void Update () 
	{
		Vector3 dir = myTransform.position - target.position;
		// LookRotation needs a non-zero direction, so the rotation is left unchanged when the two
		// positions coincide.
		if (dir != Vector3.zero)
		{
			myTransform.rotation = Quaternion.Lerp(myTransform.rotation, Quaternion.LookRotation(dir), Time.fixedDeltaTime * speed);
		}
	}
}
