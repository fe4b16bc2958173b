/*
 * Launches an enemy shell on a ballistic arc from its position to the ground point (x, 0, -2),
 * with x random or the player's x. OnEnable solves for the horizontal speed that makes it reach
 * the target just as it lands. Update integrates vertical velocity under gravity, steps the
 * ground-plane position and explodes through DestroyObj once it is falling below y 0. A detached
 * shadow follows beneath it.
 */
using UnityEngine;

public class Bullet_Enemy_Arc : MonoBehaviour {

	Transform myTransform;
	public Transform shadow;

	public bool randTarget= false;
	public bool randRotation= false;
	float posY;
	public float velocityY= 35f;
	float cur_velocityY= 35f;
	public int gravity= 40;

	bool fire= false;
	float speed_xz;
	Vector3 myPos;
	Vector3 myPosOld;
	Vector3 targetPos;


	void Awake(){
		myTransform = transform;
		if (shadow != null) {
			// Detached so it no longer inherits the bullet's movement and rotation.
			shadow.parent = null;
		}
	}

	void OnEnable () {
		fire= true;
		float _x = 9f;
		if (randTarget) {
			_x = Random.Range (-9f, 9f);
		} else {
			_x = GameObject.FindWithTag("Player").transform.position.x;
		}
		targetPos = new Vector3 (_x, 0, -2);

		myPos = myTransform.position;
		myPosOld = myPos - Vector3.up;
		posY = myTransform.position.y;
		cur_velocityY = velocityY;

		float d = 4*cur_velocityY*cur_velocityY + 8 * gravity * (myPos.y);
		if (d <= 0) {
			Debug.Log("d == 0");
			// 만일 d가 0보다 같거나 작으면 속도 구하는데 Sqrt에서 음수가 나옴. 변수에 0이 대입됨.
			fire = false;
			DestroyObj ();
			return;
		}
		// Flight time solves y + v·t − g·t²/2 = 0; e.g. y 0, v 35, g 40 gives t = 140/80 = 1.75 s,
		// so speed is distance/1.75.
		speed_xz = 2* Vector3.Distance(myPos, targetPos) * gravity / (2*cur_velocityY + Mathf.Sqrt(4*cur_velocityY*cur_velocityY + 8 * gravity * myPos.y));
		if (shadow != null) {
			shadow.position = Vector3.up * -300f;
			shadow.gameObject.SetActive(true);
		}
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

		if (myTransform.position.y < 0 && cur_velocityY < 0) {
			DestroyObj ();
		} else {
			cur_velocityY -= Time.deltaTime * gravity;
			posY += cur_velocityY * Time.deltaTime;

	        myPos = Vector3.MoveTowards(myPos, targetPos, Time.deltaTime * speed_xz );
	        myTransform.position = new Vector3(myPos.x, posY, myPos.z);

			if (randRotation) {
				myTransform.Rotate(Vector3.one * Time.deltaTime * 400f);
			} else {
				Vector3 dir = myTransform.position - myPosOld;
				if (dir != Vector3.zero) {
					myTransform.forward = dir;
				}
				myPosOld = myTransform.position;
			}
		}

		if (shadow != null) {
			Vector3 _pos = myTransform.position;
			_pos.x= 0;
			_pos += Vector3.up * (78.5f + Mathf.Abs(_pos.x * 0.01f) + 0.05f);
			// Lifting by about 78.5, clamping to length 78.5 and shifting back down puts the
			// shadow on the circle around (0, -78.5, 0) beneath the bullet.
			_pos = Vector3.ClampMagnitude (_pos, 78.5f);
			_pos.x = myTransform.position.x;
			shadow.position = _pos - Vector3.up * 78.5f;
			_pos.x*= -0.4f;
			shadow.up = _pos;
		}
	}
}
