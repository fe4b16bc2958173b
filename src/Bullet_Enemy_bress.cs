/*
 * Plays its child particle system on enable. Each frame it then grows 3 per second while rotating
 * at 30°/s around (0, -78.5, 0) about its right axis, and deactivates once z is -10 or less.
 */
using UnityEngine;

public class Bullet_Enemy_bress : MonoBehaviour {

	Transform myTransform;
	public float distance= 0;
	Vector3 axis;

	public float duration= 1f;
	float speed= 30;

	void Awake(){
		myTransform = transform;
	}
	
	void OnEnable () {
		(myTransform.GetChild(0).particleSystem as ParticleSystem).Play();
		axis = myTransform.right;
		myTransform.localScale = Vector3.one;
	}
	
	public void Erase () {
		DestroyObj ();
	}

	public void DestroyObj () {
		gameObject.SetActive (false);
	}

	void Update (){
		if (myTransform.position.z > -10f) {
			myTransform.localScale += Vector3.one * Time.deltaTime * 3f;
			myTransform.RotateAround (-Vector3.up * 78.5f, axis, speed * Time.deltaTime);
		} else {
			DestroyObj();
		}
	}

}
