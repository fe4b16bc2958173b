/*
 * Player shot that slows along an orbit about the point 78.5 units below the origin. It starts at
 * speed degrees per second and loses decrease per second, stopping once curSpeed is no longer
 * positive; for example, 35 and 20 give 1.75 seconds and about 30.6 degrees. EventOn plays the
 * splash effect and applies splash through Cha_Control at the current position.
 */
using UnityEngine;

public class Bullet_ally_bomb : MonoBehaviour {

	private Transform myTransform;
	public int speed = 35;
	public int decrease = 20;
	
	private Vector3 axis = Vector3.right;
	
	private float curSpeed = 100;
	
	private Cha_Control script_cha;
	
	private bulletStat myBulletStat = new bulletStat();
	
	public int splashIndex = 1;

	private bool destroy;
	
	void Awake(){	
		myTransform = transform;
		script_cha = GameObject.FindWithTag("Player").GetComponent<Cha_Control>();
	}
	
	void OnEnable(){
		destroy = false;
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
	
	
	
	
	void EventOn(){
		Vector3 effPos = myTransform.position;
		script_cha.EffectOn(splashIndex, effPos);

		script_cha.SplashOn_Novib(myBulletStat, effPos);
	}
	
	void DestroyObj(){
		// The destroy flag is reset on each enable, so repeated calls within one flight do
		// nothing.
		if(destroy) return;
		destroy = true;

		myTransform.position = Vector3.up * 60;
		gameObject.SetActive(false);
	}
	
	void Update(){		
		if(curSpeed > 0){
			curSpeed -= Time.deltaTime * decrease;
			myTransform.RotateAround(-Vector3.up * 78.5f, axis, Time.deltaTime * curSpeed);	
		}
		
	}
}
