/*
 * Lobbed shot. OnEnable detaches it and picks a horizontal speed so that it covers the distance to
 * the point (own x, -10, 30) in the time its vertical motion takes to fall back to y 0; that
 * motion starts at velocityY with gravity 100. Update integrates height, slides horizontally and
 * faces along the frame's displacement. Below y -6 it reparents to the Respawn-tagged object,
 * shows effect 1 and deactivates half a second later.
 */
using UnityEngine;
using System.Collections;

public class Bullet_Pet_Ark : MonoBehaviour {

	private Transform myTransform;
	public float velocityY = 35;
	private float cur_velocityY = 35;

	private float posY;
	
	private bool fire;
	
	private Vector3 myPos;
	private Vector3 myPosOld;
	private Vector3 targetPos;
	private float speed_xz;
	private int gravity;

	private bool impact;

	private Cha_Control script_cha;

	private Transform map;

	private bulletStat myBulletStat;

	void Awake(){
		myTransform = transform;
		gameObject.SetActive(false);

		map = GameObject.FindWithTag("Respawn").transform;
		script_cha = GameObject.FindWithTag("Player").GetComponent<Cha_Control>();
		
	}
	
	void OnEnable(){
		fire = true;
		impact = false;
		myTransform.parent = null;

		myPos = myTransform.position;
		myPosOld = myPos - Vector3.up;
		targetPos = new Vector3(myPos.x, -10 , 30.0f);
		posY = myTransform.position.y;
		gravity =  100;
		cur_velocityY = velocityY;

		// tmp is 4(v² + 2g·y0), so its root is twice the downward speed at y 0, and speed_xz is
		// distance divided by the time to reach y 0. For example, v 35 and y0 0 give a root of 70
		// and a time of 0.7 s, so 21 units are covered at 30 per second.
		float tmp = 4 * cur_velocityY * cur_velocityY + 8 * gravity * myPos.y;

		// A non-positive tmp means no real root exists, so the shot is removed after the
		// half-second delay instead of flying.
		if(tmp <= 0){
			fire = false;
			StartCoroutine(DestroyObj());
			return;
		}
	

		speed_xz = 2 * Vector3.Distance(myPos, targetPos) * gravity / (2 * cur_velocityY + Mathf.Sqrt(tmp));
	
	}

	public void SetBullet(bulletStat _myStat){
		myBulletStat = _myStat;
		if(myBulletStat._isEnemyBullet){
			gameObject.layer = 18;
		}
	}

	void OnTriggerEnter(Collider other) {
		Vector3 effPos = Vector3.zero;
		effPos = other.bounds.center;
		script_cha.BulletShootImpact(other.transform, effPos, myBulletStat);
	}

	
	IEnumerator DestroyObj(){
		yield return new WaitForSeconds(0.5f);
		gameObject.SetActive(false);
	}

	void Update(){
		if(!fire) return;

		if(myTransform.position.y < -6){
			if(!impact){
				impact = true;
				myTransform.parent = map;
				StartCoroutine(DestroyObj());
				script_cha.EffectOn(1, myTransform.position);
			}
				
		}else{
			cur_velocityY -= Time.deltaTime * gravity;			
			posY += cur_velocityY * Time.deltaTime;

			myPos = Vector3.MoveTowards(myPos, targetPos, Time.deltaTime * speed_xz);
			
			myTransform.position = new Vector3(myPos.x, posY, myPos.z);
			
			// myPosOld starts one unit below the spawn point, so on the first frame the shot faces
			// along its displacement plus one unit up.
			myTransform.forward = myTransform.position - myPosOld;
			myPosOld = myTransform.position;
		
		}

	}
	

}
