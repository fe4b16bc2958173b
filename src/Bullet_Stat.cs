/*
 * Ties a bullet object to a BulletManager slot. SetIndex must run before any trigger. After that,
 * a hit confirmed by BulletHit releases the slot and asks the object's components to run
 * DestroyObj, and disabling the object also releases it.
 */
using UnityEngine;

public class Bullet_Stat : MonoBehaviour {

	private int bulletIndex;

	private BulletManager script_bulletManager;

	public bool penetration;

	
	public void SetIndex(int _index, BulletManager _script){
		script_bulletManager = _script;
		bulletIndex = _index;

	}

	void OnTriggerEnter(Collider other) {
		if(script_bulletManager.BulletHit(bulletIndex, other.transform)){
			script_bulletManager.BulletFireOff(bulletIndex);
			gameObject.SendMessage("DestroyObj", SendMessageOptions.DontRequireReceiver);
		}
			
	}

	void OnDisable(){
		if(script_bulletManager != null)
			script_bulletManager.BulletFireOff(bulletIndex);
	}


	public void ExplodeGround(Vector3 _pos){
		script_bulletManager.EnemyBulletExplode(_pos, bulletIndex);
	}
}
