/*
 * Drops an enemy bullet from 40 units above a ground point, with x random or the player's x and a
 * random z from 0 to -5. The shadow first grows at that point, and only then does Show set fire so
 * that Update moves it. The initial upward velocity of 35 makes it rise before falling under
 * gravity, and it explodes through DestroyObj once below y 0.
 */
using UnityEngine;
using System.Collections;

public class Bullet_Enemy_Drop : MonoBehaviour {

	Transform myTransform;
	public Transform shadow;

	public bool randTarget= false;
	public bool randRotation= false;
	float posY;
	float cur_velocityY= 35f;
	public int gravity= 40;

	bool fire= false;

	Vector3 myPos;

	void Awake(){
		myTransform = transform;

		if (shadow != null) {
			shadow.parent = null;
		}
	}

	void OnEnable () {
		float _x = 9f;
		fire = false;
		if (randTarget) {
			_x = Random.Range (-9f, 9f);
		} else {
			_x = GameObject.FindWithTag("Player").transform.position.x;
		}
		Vector3 _pos = new Vector3 (_x, 0.2f, Random.Range(0f,-5f));

		cur_velocityY = 35f;
		myTransform.position = _pos + Vector3.up * 40f;
		myPos = myTransform.position;
		posY = myTransform.position.y;
		if (!randRotation) {
			myTransform.forward = -Vector3.up;
		}

		if (shadow != null) {
			shadow.gameObject.SetActive(true);
		}
		StartCoroutine (Show(_pos));
	}

	IEnumerator Show (Vector3 _pos) {
		if (shadow != null) {
			shadow.position = _pos;
			shadow.localScale = Vector3.zero;
			// At 30 per second the shadow reaches 6 in about 0.2 s, then is snapped to exactly 6.
			while (shadow.localScale.x < 6) {
				shadow.localScale += Vector3.one * Time.deltaTime * 30f;
				yield return null;
			}
			shadow.localScale = Vector3.one * 6f;
		}
		fire = true;
	}

	public void Erase () {
		DestroyObj ();
	}

	public void DestroyObj () {
		Vector3 _pos3 = myTransform.position;
		_pos3.y = 2;
		GetComponent<Bullet_Stat> ().ExplodeGround (_pos3);
		gameObject.SetActive (false);
		if (shadow != null) shadow.gameObject.SetActive (false);
	}

	void Update () {
		if (!fire) return;

		if (myTransform.position.y < 0) {
			DestroyObj ();
		} else {
			cur_velocityY -= Time.deltaTime * gravity;
			posY += cur_velocityY * Time.deltaTime;

			// Only y changes; x and z stay at the drop point.
			myPos.y = posY;
 			myTransform.position = myPos;

			if (randRotation) {
				myTransform.Rotate(Vector3.one * Time.deltaTime * 400f);
			}

		}
	}
}
