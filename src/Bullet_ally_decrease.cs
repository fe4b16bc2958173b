/*
 * Player shot that orbits the point 78.5 units below the origin while slowing. curSpeed starts at
 * speed and drops by decrease per second; once it is zero or less, the shot parks 60 units up and
 * deactivates. Each trigger it enters reports a hit through Cha_Control, and hits do not stop it.
 */
using UnityEngine;

public class Bullet_ally_decrease : MonoBehaviour {
	
	private Transform myTransform;
	public int speed = 35;
	public int decrease = 20;
	
	private Vector3 axis = Vector3.right;
	
	private float curSpeed = 100;
	
	private Cha_Control script_cha;
	
	private bulletStat myBulletStat = new bulletStat();

	
	void Awake(){	
		myTransform = transform;
		script_cha = GameObject.FindWithTag("Player").GetComponent<Cha_Control>();
	}
	
	void OnEnable(){
		axis = Vector3.Cross(Vector3.up, myTransform.forward);
		curSpeed = speed;
	}

	public void SetBullet(bulletStat _myStat){
		myBulletStat = _myStat;
		
		if(myBulletStat._isEnemyBullet){
			gameObject.layer = 18;
		}
		gameObject.SetActive(false);
		
			
	}
	
	
	void OnTriggerEnter(Collider other) {
		Vector3 effPos = Vector3.zero;
		effPos = other.bounds.center;
		script_cha.BulletShootImpact(other.transform, effPos, myBulletStat);
		
	}
	
	void DestroyObj(){

		myTransform.position = Vector3.up * 60;
		gameObject.SetActive(false);
	}
	
	void Update(){		
		if(curSpeed > 0){
			// With the defaults of 35 and 20, the flight lasts about 1.75 seconds and covers about
			// 30.6 degrees.
			curSpeed -= Time.deltaTime * decrease;
			myTransform.RotateAround(-Vector3.up * 78.5f, axis, Time.deltaTime * curSpeed);	
		}else{
			DestroyObj();
		}
		
	}
}
