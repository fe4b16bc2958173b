/*
 * Flies an enemy bullet in a straight line at speed toward the ground point (x, 0, dz), with x
 * random or the player's, and calls DestroyObj to explode when it arrives.
 */
using UnityEngine;

public class Bullet_Enemy_Target : MonoBehaviour {

	Transform myTransform;
	public Transform shadow;

	public float speed= 15f;
	public bool randTarget= false;
	float posY;
	public int dz= 0;
	bool fire= false;

	Vector3 targetPos;

	void Awake(){
		myTransform = transform;
	}

	void OnEnable () {
		fire = true;
		float _x = 0;

		Vector3 _pos = myTransform.position;
		if (_pos.y < 1) {
			_pos.y = 14;
		}
		myTransform.position = _pos;
		// y값이 1보다 작으면 Target으로 날아가는 게 아니라 y값과 상관없이 정해진 x, y 좌표로 날아간다.
		// 그런데 y값이 0.98, 0.98, -0.98, -0.98, -0.99로 Bullet의 Transform.position.y에 고정값이 없는 이슈발견
		// 그래서 14로 초기화 시켜 14-13+(-12.5)로 위치

		if (randTarget) {
			_x = Random.Range (-9f, 9f);
		} else {
			_x = GameObject.FindWithTag("Player").transform.position.x;
		}
		targetPos = new Vector3 (_x, 0, (float)dz);

		myTransform.forward = targetPos - myTransform.position;
	}

	public void Erase () {
		DestroyObj ();
	}

	public void DestroyObj () {
		Vector3 _pos3 = myTransform.position;
		_pos3.y = 2;
		GetComponent<Bullet_Stat> ().ExplodeGround (_pos3);
		gameObject.SetActive (false);
	}

	void Update () {
		// MoveTowards lands exactly on the target, so this equality is reached and ends the
		// flight.
		if (myTransform.position != targetPos) {
			myTransform.position = Vector3.MoveTowards (myTransform.position, targetPos, Time.deltaTime * speed);
		} else {
			DestroyObj ();
		}

		if (shadow != null) {
			Vector3 _pos = myTransform.position;
			_pos.x= 0;
			// Lifting by 78.5, clamping to length 78.5 and shifting back down puts the shadow on
			// the circle around (0, -78.5, 0) under the bullet, facing out from that centre.
			_pos += Vector3.up * 78.5f;
			_pos = Vector3.ClampMagnitude (_pos, 78.5f);
			_pos.x= myTransform.position.x;
			shadow.position = _pos - Vector3.up * 78.5f;
			_pos.x= 0;
			shadow.up = _pos;
		}
	}

}
