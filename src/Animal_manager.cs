/*
 * Makes an animal wander on the ground plane once Ready is called: RndVector picks a flat random
 * direction every 2 seconds, Update moves and turns the animal toward it, and collisions bounce it
 * off the contact normal.
 */
using UnityEngine;

public class Animal_manager : MonoBehaviour
{
	private Transform	myTransform;
	private Vector3		moveDir = Vector3.zero;
	private bool		life = false;
	private float 		movespeed = 0;
	private Animation	myAnimation;

	void OnCollisionEnter(Collision other)
	{
		ContactPoint cp = other.contacts[0];

		Vector3 normal = cp.normal;

		Vector3 reflectV = Vector3.Reflect(myTransform.forward, normal);
    	reflectV[1] = 0;
		
		if(moveDir != Vector3.zero)
			moveDir = reflectV;
	}

	void Awake()
	{
		myTransform = transform;
		moveDir = myTransform.forward;
	}

	void Start ()
	{
		
	}

	public void Ready()
	{
		life = true;
		myAnimation = myTransform.GetChild(0).animation;

		InvokeRepeating("RndVector", 0.1f,2f);
	}

	void RndVector()
	{
		moveDir = Random.onUnitSphere;
		moveDir.y = 0;

		// The flattened vector is not normalized, so its length is between 0 and 1 and also scales
		// travel speed; for example, (0.8, 0.6, 0) flattens to length 0.8, passes the 0.6 cutoff
		// and gives animation speed 0.4.
		movespeed = Vector3.Magnitude(moveDir);

		if(movespeed < 0.6f)
		{
			movespeed = 0;
			moveDir = Vector3.zero;
			myAnimation.CrossFade("idle_free");
		}else{
			myAnimation["move_free"].speed = movespeed * 0.5f;
			myAnimation.CrossFade("move_free");
		}
	}

	void Update ()
	{
		if(life && moveDir != Vector3.zero)
		{
			myTransform.Translate(moveDir * Time.deltaTime * 3f, Space.World);
			myTransform.forward = Vector3.Lerp(myTransform.forward, moveDir, Time.deltaTime * 6f);
		}
	}
}
