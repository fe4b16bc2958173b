/*
 * Enemy projectile that weaves while orbiting the point 78.5 units below the origin. Each frame it
 * yaws about world up by waveDir degrees per second and then advances about its current right
 * axis. waveDir follows 400·cos(6t), so the yaw swings back and forth with a period of about 1.05
 * seconds. It deactivates after 3 seconds or once z is -14 or less.
 */
using UnityEngine;
using System.Collections;

public class Bullet_Enemy_wave : MonoBehaviour {

	private Transform myTransform;
	public float speed = 15;
	private float duration;
	private Vector3 axis;
	private float waveDir;
	
	void Awake(){
		myTransform = transform;
	}



	void OnEnable(){
				
		Vector3 dir = myTransform.forward;
		Vector3 crossDir = Vector3.Cross(myTransform.position + Vector3.up * 78.5f, -myTransform.right);
		myTransform.forward = crossDir;		
		collider.enabled = true;
		duration = 0;
		axis = myTransform.right;
		myTransform.localScale = Vector3.one;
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
		if (duration < 3) {
			if (myTransform.position.z > -14) {
				duration += Time.deltaTime;
								
				// This yaw uses the waveDir computed in the previous frame; on the first frame
				// that is the value left from the last flight, or zero for a new instance.
				myTransform.Rotate(Vector3.up * waveDir * Time.deltaTime, Space.World);	
				
				waveDir = 400 * Mathf.Cos(duration * 6);
				myTransform.RotateAround(-Vector3.up * 78.5f, myTransform.right, speed * Time.deltaTime);	
			} else {
				DestroyObj();
			}
		} else {
			DestroyObj();
		}	
	}
}
