/*
 * Single-strike enemy hazard. Each time the object is enabled it waits duration seconds with its
 * collider off. It then swings itself by distance degrees about an axis through the point 78.5
 * units below the origin, enables the collider for 0.15 seconds, and deactivates.
 */
using UnityEngine;
using System.Collections;

public class Bullet_Enemy_close : MonoBehaviour {

	private Transform myTransform;
	public float distance;
	public float duration = 1;

	void Awake(){
		myTransform = transform;
		gameObject.SetActive(false);
		myTransform.parent = GameObject.FindWithTag("Respawn").transform;
	}

	void OnEnable(){
		// Resetting the rotation on each enable makes the RotateAround swing start from identity
		// instead of adding to the angle left by the previous strike.
		myTransform.rotation = Quaternion.identity;
		collider.enabled = false;
		StartCoroutine(FireOn());
	}


	IEnumerator FireOn(){
		float delay = duration;
		while (delay > 0) {
			delay -= Time.deltaTime;
			yield return null;
		}
		
		myTransform.RotateAround(-Vector3.up * 78.5f, -Vector3.right, distance);

		collider.enabled = true;

		yield return new WaitForSeconds(0.15f);

		collider.enabled = false;
		gameObject.SetActive(false);
	}

	public void Erase(){
		DestroyObj();
	}

	public void DestroyObj(){
		gameObject.SetActive(false);
	}
}
