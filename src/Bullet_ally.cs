/*
 * Player shot whose mode is chosen on each enable. When the target height exceeds 10 it flies
 * straight along forward at twice speed. With a lower height it orbits a point 78.5 units below
 * the origin, shifted forward by 2.5 times that height, adding speed degrees per second to
 * cur_range. It deactivates once cur_range reaches 32, or 42 for long range.
 */
using UnityEngine;
using System.Collections;

public class Bullet_ally : MonoBehaviour {
	private Transform myTransform;
	public float speed = 40;
	public int scaleSpeed = 20;

	public bool longRange;
	public bool explode;
	private int range = 32;
	public bool hitHigh;
	public bool penetration;

	private Vector3 axis = Vector3.right;
	private float cur_range;
	private Cha_Control script_cha;
	private Vector3 gapPos;
	public Vector3 startScale;
	
	private bulletStat myBulletStat = new bulletStat();
	private float impactDelay = -1;
	
	void Awake(){
		myTransform = transform;
		script_cha = GameObject.FindWithTag("Player").GetComponent<Cha_Control>();
	}

	void Start(){

	}

	private bool direct;

	void OnEnable(){
		cur_range = 0;
		impactDelay = -1;

		axis = Vector3.Cross(Vector3.up, myTransform.forward);

		// Long-range shots keep a zero orbit offset and return before the height check and scale
		// reset, so direct keeps its previous value.
		if(longRange){
			gapPos = Vector3.zero;
			return;
		}else{
			float height = script_cha.GetTargetHight();
			if(height > 10){
				direct = true;
			}else{
				direct = false;
				// For example, a height of 4 moves the orbit centre 10 units forward along world
				// z.
				gapPos = Vector3.forward * height * 2.5f;
			}
		}
		if(scaleSpeed > 0){
			myTransform.localScale = startScale;
		}
	}
	
	public void SetBullet(bulletStat _myStat){
		myBulletStat = _myStat;
		
		if(myBulletStat._isEnemyBullet){
			gameObject.layer = 18;
		}
		myBulletStat._jump = hitHigh;
		myBulletStat._explode = explode;
		myBulletStat._penetration = penetration;
		

		if(longRange){
			range = 42;
		}else{
			range = 32;
		}

		gameObject.SetActive(false);
	}
	
	void OnTriggerEnter(Collider other) {
		Vector3 effPos = Vector3.zero;
		effPos = other.bounds.center;
		
		if(script_cha.BulletShootImpact(other.transform, effPos, myBulletStat)){
			
			// Direct shots stop on any confirmed hit, while penetrating orbiting shots pause for
			// 0.03 seconds, which Update counts down instead of moving them.
			if(!penetration || direct){
				DestroyObj();	
			}else{
				impactDelay = 0.03f;
			}
		}
	}
	
	IEnumerator RunAgain(){
		yield return new WaitForSeconds(0.02f);	
	}
	
	void DestroyObj(){
		myTransform.position = Vector3.up * 60;
		gameObject.SetActive(false);
	}
	
	void Update(){
		if(cur_range < range){
			float val = Time.deltaTime * speed;
			
			if(direct){
				// Range is not accumulated here but taken as 0.7 of z, so with range 32 a direct
				// shot ends once z reaches about 45.7.
				cur_range = myTransform.position.z * 0.7f;	
				myTransform.position += myTransform.forward * val * 2;
			}else if(impactDelay < 0){
				cur_range += val;
				myTransform.RotateAround(-Vector3.up * 78.5f + gapPos, axis, val);	
			}else
				impactDelay -= Time.deltaTime;

			
			if(scaleSpeed > 0){
				myTransform.localScale = Vector3.Lerp(myTransform.localScale, Vector3.one, Time.deltaTime * scaleSpeed);
			}
		}else{
			DestroyObj();
		}
	}
}
