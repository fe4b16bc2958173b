/*
 * Homing shot whose flight FireOn runs in two phases, steering toward a target supplied by the
 * Cha_Control on the Player-tagged object. First it eases up toward a point at height skyPosY, 30%
 * of the way to the target in z. Then it dives with growing speed. It ends on falling to the
 * target's height or on entering a trigger, showing effect 1 and deactivating a frame later.
 * SetBullet must run before enabling.
 */
using UnityEngine;
using System.Collections;

public class Bullet_Pet1 : MonoBehaviour {

	private Transform myTransform;
	private Vector3 targetPos;
	private bool fire;
	private Cha_Control script_cha;

	public bool rndPosX;
	public bool perfectHoming;

	public int skyPosY = 21;

	public int accelSpeed = 4;

	private Transform targetObj;
	private bulletStat myBulletStat;

	void Awake(){
		myTransform = transform;
		script_cha = GameObject.FindWithTag("Player").GetComponent<Cha_Control>();
	}
		

	void OnEnable(){
		// If it is enabled before SetBullet, it stays idle and no coroutine starts.
		if(myBulletStat == null)
			return;
	
		if(perfectHoming){
			// These aim points are used when no target object is returned; perfect homing aims 5
			// units higher.
			targetPos = new Vector3(myTransform.position.x, -5, 30);
		}else{
			targetPos = new Vector3(myTransform.position.x, -10, 30);
		}

		targetObj = script_cha.GetTargetObj(myBulletStat._chaIndex);
		if(targetObj != null){
			targetPos = targetObj.position;
		}
		myTransform.forward = Vector3.up;

		// If a fire flag is still set from an interrupted flight, this enable deactivates the shot
		// instead of starting FireOn.
		if(!fire) StartCoroutine(FireOn());
		else gameObject.SetActive(false);
	}

	public void SetBullet(bulletStat _myStat){
		myBulletStat = _myStat;
		
		if(myBulletStat._isEnemyBullet){
			gameObject.layer = 18;
		}		
		gameObject.SetActive(false);
	}

	IEnumerator FireOn(){
		fire = true;

		Vector3 mypos = myTransform.position;

		float dx = rndPosX ? Random.Range(-8.0f, 8) : targetPos.x;

		// For example, starting at z 0 with the target at z 30 puts the apex point at z 9.
		Vector3 skyPos = new Vector3(dx, skyPosY, (targetPos.z -  mypos.z) * 0.3f + mypos.z);
		while(Mathf.Abs(myTransform.position.y - skyPos.y) > 1){
			Vector3 dir = targetPos - myTransform.position;  
			myTransform.position = Vector3.Lerp(myTransform.position, skyPos, Time.deltaTime * accelSpeed);			
			myTransform.rotation = Quaternion.LookRotation(skyPos - myTransform.position + dir * 0.02f);	
			yield return null;
		}

		float speed = 0;
		while(myTransform.position.y > targetPos.y){

			if(targetObj != null){
				targetPos = targetObj.position;
			}else
				targetObj = script_cha.GetTargetObj(myBulletStat._chaIndex);

			// Speed grows by accelSpeed·30 per second, which is 120 with the default of 4, so
			// after half a second of diving the shot moves at 60 units per second.
			speed += Time.deltaTime * accelSpeed * 30f;
			Vector3 dir = targetPos - myTransform.position;

			if(dir == Vector3.zero) dir = -Vector3.up;

			// MoveTowards turns forward by a bounded amount per frame, while Lerp moves a fraction
			// of the way toward the unnormalised offset, so it turns harder when the target is
			// farther away.
			if(!perfectHoming)
				myTransform.forward = Vector3.MoveTowards(myTransform.forward, dir, Time.deltaTime * 5);
			else 
				myTransform.forward = Vector3.Lerp(myTransform.forward, dir, Time.deltaTime * 5);	
				

			myTransform.position +=  myTransform.forward * Time.deltaTime * speed;	
			yield return null;
		}

		StartCoroutine(DestroyObj());
	}

	

	void OnTriggerEnter(Collider other) {
		if(!fire) return;
		// Stopping FireOn first prevents the flight from reaching its own DestroyObj and playing
		// the effect twice.
		StopAllCoroutines();
		Vector3 effPos = Vector3.zero;
		effPos = other.bounds.center;

		script_cha.BulletShootImpact(other.transform, effPos, myBulletStat);
		StartCoroutine(DestroyObj());
	}
	
	IEnumerator DestroyObj(){
		script_cha.EffectOn(1, myTransform.position);
		fire = false;
		yield return null;
		gameObject.SetActive(false);
	}

}
