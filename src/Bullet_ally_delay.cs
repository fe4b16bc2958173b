/*
 * Player shot whose start phase Creat runs. With a positive delay it waits that long; otherwise it
 * grows from startScale to full size at scaleSpeed per second. It then orbits a point below the
 * origin at speed degrees per second until 60 degrees are covered, and deactivates.
 * Non-penetrating shots also stop on their first trigger.
 */
using UnityEngine;
using System.Collections;

public class Bullet_ally_delay : MonoBehaviour {
	private Transform myTransform;
	public float speed = 40;
	public int scaleSpeed = 2;
	
	public bool explode;
	public bool hitHigh;
	public bool penetration;
	
	private Vector3 axis = Vector3.right;
	private float cur_range;
	private Cha_Control script_cha;
	public Vector3 startScale = new Vector3(1, 1, 0);
	public float delay;
	
	private bulletStat myBulletStat = new bulletStat();
	private Vector3 targetPos;
	
	void Awake(){
		myTransform = transform;
		script_cha = GameObject.FindWithTag("Player").GetComponent<Cha_Control>();
	}
	
	void OnEnable(){
		cur_range = 0;
		axis = Vector3.Cross(Vector3.up, myTransform.forward);
		StartCoroutine(Creat());
	}
	
	IEnumerator Creat(){
		if(delay > 0){
			yield return new WaitForSeconds(delay);
		}else{
			myTransform.localScale = startScale;
			
			// The loop ends because MoveTowards returns exactly Vector3.one once the remaining gap
			// fits in one step; from (1,1,0) at 2 per second that takes half a second.
			while(myTransform.localScale != Vector3.one){
				yield return null;
				myTransform.localScale = Vector3.MoveTowards(myTransform.localScale, Vector3.one, Time.deltaTime * scaleSpeed);
			}
			myTransform.localScale = Vector3.one;
		}
		
		// A higher shot orbits a higher centre: y 5 gives posY 12 and a centre at -66.5, while any
		// y at or below 1 keeps the centre at -78.5.
		float posY = (myTransform.position.y-1)*3;
		posY = Mathf.Max(posY, 0);
		
		Vector3 rotPos = -Vector3.up * (78.5f - posY);
		
		while (cur_range < 60) {
			yield return null;
			float rot = Time.deltaTime * speed;
			cur_range += rot;
			myTransform.RotateAround(rotPos, axis, rot);	
		}
		
		DestroyObj();
		
		
	}
	
	public void SetBullet(bulletStat _myStat){
		myBulletStat = _myStat;
		
		if(myBulletStat._isEnemyBullet){
			gameObject.layer = 18;
		}
		
		myBulletStat._jump = hitHigh;
		myBulletStat._explode = explode;
		gameObject.SetActive(false);
	}
	
	void OnTriggerEnter(Collider other) {
		Vector3 effPos = Vector3.zero;
		effPos = other.bounds.center;
		
		// The return value of BulletShootImpact is ignored, so a non-penetrating shot is removed
		// on any trigger, whether or not the hit is confirmed.
		script_cha.BulletShootImpact(other.transform, effPos, myBulletStat);
		if(!penetration){
			DestroyObj();	
		}
	}
	
	void DestroyObj(){

		myTransform.position = Vector3.up * 60;
		gameObject.SetActive(false);
	}
}
