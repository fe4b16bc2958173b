/*
 * When enabled, it resets rotation, emits a burst from its first two children and keeps its
 * collider on for only 0.1 s, then deactivates 0.6 s later.
 */
using UnityEngine;
using System.Collections;

public class Bullet_Enemy_Explode : MonoBehaviour {

	Transform myTransform;

	void Awake(){
		myTransform = transform;
	}
	
	void OnEnable () {
		myTransform.rotation = Quaternion.identity;
		
		myTransform.GetChild (0).particleEmitter.Emit();
		myTransform.GetChild (1).particleEmitter.Emit();

		StartCoroutine (ColliderOff ());
	}

	IEnumerator ColliderOff () {
		collider.enabled = true;
		yield return new WaitForSeconds (0.1f);
		collider.enabled = false;
		yield return new WaitForSeconds (0.6f);
		gameObject.SetActive (false);
	}
}
