/*
 * Spins an enemy bullet along a circle around (0, -78.5, 0) about its own right axis, after first
 * growing it in over about a second.
 */
using UnityEngine;
using System.Collections;

public class Bullet_Enemy_accelate : MonoBehaviour {

	Transform myTransform;

	public float accel = 15f;
	float speed;
	float duration;
	bool erase;
	bool show;
	Vector3 axis;

	void Awake(){
		myTransform = transform;
	}

	void OnEnable () {
		erase = false;
		show = false;
		Vector3 _dir= myTransform.forward;
		// The vector from (0, -78.5, 0) to the bullet, crossed with -right, gives the tangent to
		// that circle as forward.
		_dir = Vector3.Cross (myTransform.position + Vector3.up * 78.5f, -myTransform.right);
		myTransform.forward = _dir;

		collider.enabled = true;
		duration = 0;
		axis = myTransform.right;
		speed = 0;
		StartCoroutine (Show());
	}

	public void Erase () {
		erase = true;
		collider.enabled = false;
		StartCoroutine (EraseStart ());
	}

	IEnumerator EraseStart () {
		while (myTransform.localScale.x > 0f) {
			yield return null;
			myTransform.localScale -= Vector3.one * Time.deltaTime * 3f;
		}
		DestroyObj ();
	}

	IEnumerator Show () {
		myTransform.localScale = Vector3.zero;
		while (myTransform.localScale.x < 1f) {
			yield return null;
			myTransform.localScale += Vector3.one * Time.deltaTime;
		}
		myTransform.localScale = Vector3.one;
		show = true;
	}
	
	public void DestroyObj () {
		gameObject.SetActive (false);
	}

	void Update () {
		if (erase || !show) return;
		if (myTransform.position.z > -14f) {
			if (duration < 3f) {
				duration += Time.deltaTime;
				// Speed rises by accel each second, so with accel 15, after 3 s it turns at 45°/s
				// and has swept 67.5°. Then Erase shrinks it at 3 per second.
				speed += Time.deltaTime * accel;
				myTransform.RotateAround (-Vector3.up * 78.5f, axis, speed * Time.deltaTime);
			} else {
				Erase ();
			}
		} else {
			// Past z -14 it vanishes without shrinking.
			DestroyObj ();
		}
	}
}
