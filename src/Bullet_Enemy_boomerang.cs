/*
 * Swings an enemy bullet around (0, -78.5, 0) with an angular speed that starts at 25°/s and drops
 * by 14 each second. It goes out, reverses and vanishes once its z passes the start z.
 */
using UnityEngine;
using System.Collections;

public class Bullet_Enemy_boomerang : MonoBehaviour {

	Transform myTransform;

	float curSpeed= 0;
	Vector3 axis;
	Vector3 startPos;

	short attribute= 1;
	// 1== left
	// 2== right

	void Awake(){
		myTransform = transform;
	}

	void OnEnable () {
		Vector3 _dir= myTransform.forward;
		_dir = Vector3.Cross (myTransform.position + Vector3.up * 78.5f, -myTransform.right);
		myTransform.forward = _dir;

		collider.enabled = true;
		axis = myTransform.right;
		myTransform.localScale = Vector3.one;
		myTransform.position += Vector3.up * 2f;
		startPos = myTransform.position;
		curSpeed = 25f;
		// This overrides the forward set above, but axis has already been taken from it.
		myTransform.rotation = Quaternion.Euler (0, 0, 90);
	}

	public void Erase () {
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

	public void DestroyObj () {
		gameObject.SetActive (false);
	}

	void Update () {
		// Speed reaches zero after 25/14 ≈ 1.8 s, having swept about 22°, then turns negative and
		// swings it back.
		curSpeed -= Time.deltaTime * 14;
		myTransform.RotateAround (-Vector3.up * 78.5f, axis, curSpeed * Time.deltaTime);
		myTransform.rotation = Quaternion.Lerp (myTransform.rotation, Quaternion.identity, Time.deltaTime * 2f);

		if (myTransform.position.z > startPos.z) {
			DestroyObj ();
		}
	}
}
