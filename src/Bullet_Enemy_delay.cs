/*
 * Enemy projectile that follows a circular path about the point 78.5 units below the origin,
 * starting only after a delay. OnEnable aims it along the tangent, offsets it by distance degrees
 * and starts FireOn. Update moves it only once FireOn has set fire, and deactivates it after 3
 * seconds of travel or once z is -14 or less. Erase shrinks it away first.
 */
using UnityEngine;
using System.Collections;

public class Bullet_Enemy_delay : MonoBehaviour {

	private Transform myTransform;
	public float speed = 15;
	public float distance;
	private float duration;
	private bool erase;
	public float delay = 1;
	private bool fire;

	private Vector3 axis;

	void Awake(){
		myTransform = transform;
	}

	void OnEnable(){
		// Crossing the position, taken relative to that centre point, with the negated right axis
		// gives a direction tangent to the circle, and that direction becomes the new forward.
		Vector3 crossDir = Vector3.Cross(myTransform.position + Vector3.up * 78.5f, -myTransform.right);
		myTransform.forward = crossDir;	
		
		// The axis is captured after re-aiming, so the orbit plane stays fixed for the whole
		// flight.
		axis = myTransform.right;
		
		erase = false;
		collider.enabled = true;
		duration = 0;
		myTransform.localScale = Vector3.one;
		myTransform.RotateAround(-Vector3.up * 78.5f, -Vector3.right, distance);

		StartCoroutine(FireOn());
	}

	IEnumerator FireOn(){
		fire = false;
		yield return new WaitForSeconds(delay);
		fire = true;
	}

	public void Erase(){
		erase = true;
		collider.enabled = false;
		StartCoroutine(EraseStart());
	}
	
	IEnumerator EraseStart(){
		while (myTransform.localScale.x > 0) {
			yield return null;
			// Scale drops by 3 per second, so shrinking from 1 takes about a third of a second;
			// because the check runs before the next decrement, x can end slightly below zero.
			myTransform.localScale -= Vector3.one * Time.deltaTime * 3;
		}
		DestroyObj();
	}

	public void DestroyObj(){
		gameObject.SetActive(false);
	}

	void Update(){
		if (erase || !fire)
			return;

			if (myTransform.position.z > -14) {
				if (duration < 3) {
					duration += Time.deltaTime;
					myTransform.RotateAround(-Vector3.up * 78.5f, axis, speed * Time.deltaTime);	
				} else {
				DestroyObj();
				}
			} else {
			DestroyObj();
			}

	}


}
