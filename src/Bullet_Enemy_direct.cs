/*
 * Enemy projectile that starts moving at once on enable. It points along a tangent of a circle
 * about the point 78.5 units below the origin and rotates about its right axis at speed degrees
 * per second. It deactivates after 3 seconds of travel or once z is -14 or less; Erase disables
 * the collider and shrinks it away first.
 */
using UnityEngine;
using System.Collections;

public class Bullet_Enemy_direct : MonoBehaviour {
	
	private Transform myTransform;
	public float speed = 15;
	private float duration;
	private bool erase;

	private Vector3 axis;

	void Awake(){
		myTransform = transform;
	}

	void OnEnable(){
		erase = false;
		Vector3 crossDir = Vector3.Cross(myTransform.position + Vector3.up * 78.5f, -myTransform.right);
		// Flipping a positive z component keeps the starting heading at zero or negative z.
		if( crossDir.z > 0){
			crossDir.z *= -1;
		}
		myTransform.forward = crossDir;
		collider.enabled = true;
		duration = 0;
		axis = myTransform.right;
		myTransform.localScale = Vector3.one;
		
	}
	
	public void Erase(){
		erase = true;
		collider.enabled = false;
		StartCoroutine(EraseStart());
	}
	
	IEnumerator EraseStart(){
		while (myTransform.localScale.x > 0) {
			yield return null;
			myTransform.localScale -= Vector3.one * Time.deltaTime * 3;
		}
		DestroyObj();
	}
	
	public void DestroyObj(){
		gameObject.SetActive(false);
	}
	
	void Update(){
		if (erase )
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
