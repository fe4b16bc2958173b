/*
 * Enemy projectile that curves sideways while orbiting the point 78.5 units below the origin. Each
 * frame it yaws about world up by flexDir degrees per second, then advances about its current
 * right axis. Because that axis is re-read every frame, the yaw bends the path. It deactivates
 * after 3 seconds or once z is -14 or less.
 */
using UnityEngine;
using System.Collections;

public class Bullet_Enemy_flex : MonoBehaviour {

	private Transform myTransform;
	public float speed = 15;
	private float duration;
	private short attribute = 1;
	
	void Awake(){
		myTransform = transform;
	}

	private float flexDir;

	void OnEnable(){
				
		Vector3 dir = myTransform.forward;
		Vector3 crossDir = Vector3.Cross(myTransform.position + Vector3.up * 78.5f, -myTransform.right);
		myTransform.forward = crossDir;	
		
		collider.enabled = true;
		duration = 0;
		myTransform.localScale = Vector3.one;
		// The 2-unit lift comes after aiming, so the tangent is computed from the unlifted
		// position.
		myTransform.position += Vector3.up * 2;

		int dirX = 1;
		if( crossDir.x < 0){
			dirX = -1;
		}
		// The turn rate is a random 15 to 25 degrees per second, signed by the x of the tangent;
		// for example, a tangent with x = -0.3 gives -15 to -25.
		flexDir = Random.Range(15.0f, 25) * dirX;
	}
	
		
	public void Erase(){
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
		if (myTransform.position.z > -14) {
			if (duration < 3) {
				duration += Time.deltaTime;
			} else {
				DestroyObj();
			}

			myTransform.Rotate(Vector3.up * flexDir * Time.deltaTime, Space.World);	
			myTransform.RotateAround(-Vector3.up * 78.5f, myTransform.right, speed * Time.deltaTime);	
		} else {
			DestroyObj();
		}
		
	}

}
