/*
 * Keeps a pet hovering beside and behind the character set through SetCha, on whichever side it
 * already occupies. The pet rises higher the farther it lags sideways and turns toward its goal
 * while far off. A shadow given through SetShadow is pinned to the ground beneath it and destroyed
 * with it.
 */
using UnityEngine;

public class PetMove_House : MonoBehaviour {

	Animation myAnimation;
	Transform myTransform;
	Transform cha;
	Transform shadow;

	int cur_dx = 2;
	int dx = 2;

	void Awake () {
		myAnimation = animation;
		myTransform = transform;
		myTransform.localScale *= 0.8f;
	}

	// Use this for initialization

	void Start () {
		myAnimation["run"].speed = 0.3f;
	}

	public void SetCha(Transform _cha) {
		cha = _cha;
	}

	public void SetShadow(Transform _shadow) {
		shadow = _shadow;
	}

	public void DestroyObj () {

		if (shadow != null) {
			Destroy(shadow.gameObject);
		}

		Destroy (gameObject);
	}

	public void SetDx (int _dx) {
		dx = _dx;
	}

	// Update is called once per frame

	void Update () {

		if (cha == null) {
			return;
		}

		// The side follows the pet's current position. Example: a pet at x 5 with the character at
		// x 0 aims for x 2.
		if (myTransform.position.x > cha.position.x) 
			cur_dx = dx;
		else
			cur_dx = -dx;

		Vector3 chaPos = cha.position + new Vector3(0.0f, 1.0f, -2.0f) + Vector3.right * cur_dx;
		Vector3 dir = chaPos - myTransform.position;
		float zAbs = Mathf.Abs (dir.x);
		// Example: lagging 4 units sideways lifts the target by 4; a factor of deltaTime*3 closes
		// about 5% of the gap per frame at 60 fps.
		myTransform.position = Vector3.Lerp (myTransform.position, chaPos  + (Vector3.up * zAbs), Time.deltaTime * 3.0f);

		if (zAbs > 1.0f) {
			myTransform.rotation = Quaternion.Lerp (myTransform.rotation, Quaternion.LookRotation (dir), Time.deltaTime * 5.0f);
		} else {
			myTransform.rotation = Quaternion.Lerp (myTransform.rotation, Quaternion.identity, Time.deltaTime * 5.0f);
		}


		Vector3 shadowPos = myTransform.position;
		shadowPos.y = 0.2f;
		if (shadow != null) {
			shadow.position = shadowPos;
		}
	}
}
